using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  //
  // <summary>
  //         <para>Component that describes a solder volume.  The width, depth, and height attributes of a component, in combination with the specified dip volume, parameterize the appearance of the component's solder.</para>
  //         <para>****** This file is generated, do not edit! Your changes will be overwritten. ******</para>
  // </summary>
  //

  [Serializable()]
  public sealed partial class DipFluxDivision : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    #region Fields

    private ProcessMaterial _fieldFluxMaterial;



    private Int32 _fieldFluxThickness = 100;





    private readonly Coupler _fieldFluxMaterialId = new Coupler();


    #endregion Fields

    #region Methods

    #region Constructors

    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use DipFluxDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public DipFluxDivision(int? nFluxThickness, ProcessMaterial objFluxMaterial)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision(nFluxThickness,objFluxMaterial==null?0:objFluxMaterial.OID)");
      }
      using (TransactionScope ts = new TransactionScope(SessionInstance))
      {
        for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
              continue;
            }

            Contracts.Data.Business.Objects.DipFluxDivision data = new Contracts.Data.Business.Objects.DipFluxDivision();

            if (nFluxThickness.HasValue)
            {
              data.FluxThickness = nFluxThickness.Value;
            }
            if (objFluxMaterial != null)
            {
              data.FluxMaterial = objFluxMaterial.OID;
            }
            LoadData(GetChannel().CreateWithInitialData(data));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (System.ServiceModel.CommunicationException comEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException socketException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("DipFluxDivision(int? nFluxThickness,ProxyBiz.ProcessMaterial objFluxMaterial): Got exception!", Logger.LogLevel.Exception, ex);
            throw;
          }
        }
        ts.Commit();
      }
    }

    public DipFluxDivision(int? nFluxThickness, ProcessMaterial objFluxMaterial, Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision(nFluxThickness,objFluxMaterial==null?0:objFluxMaterial.OID)");
      }
      using (TransactionScope ts = new TransactionScope(SessionInstance))
      {
        for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
            {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
              continue;
            }

            Contracts.Data.Business.Objects.DipFluxDivision data = new Contracts.Data.Business.Objects.DipFluxDivision();

            if (nFluxThickness.HasValue)
            {
              data.FluxThickness = nFluxThickness.Value;
            }
            if (objFluxMaterial != null)
            {
              data.FluxMaterial = objFluxMaterial.OID;
            }
            LoadData(GetChannel().CreateWithInitialData(data));
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (System.ServiceModel.CommunicationException comEx)
          {
            ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException socketException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("DipFluxDivision(int? nFluxThickness,ProxyBiz.ProcessMaterial objFluxMaterial, ProxyArch.Session session): Got exception!", Logger.LogLevel.Exception, ex);
            throw;
          }
        }
        ts.Commit();
      }
    }

    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      if ((_session != null) && this.IsResourceObject)
      {
        _session.ObjectCache.AddStaticNonServer(this.OID, this);
      }
      SetParentsAfterDeserialization();
    }

    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use DipFluxDivision(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public DipFluxDivision()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision()");
      }

      for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
            continue;
          }

          LoadData(GetChannel().Create()); SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException comEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
        }
        catch (System.Exception ex)
        {
          Logger.DoLog("DipFluxDivision(): Got exception!", Logger.LogLevel.Exception, ex);
          throw;
        }
      }
    }

    public DipFluxDivision(Session session)
      : base(session)
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision()");
      }

      for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
            continue;
          }

          LoadData(GetChannel().Create()); SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException comEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
        }
        catch (System.Exception ex)
        {
          Logger.DoLog("DipFluxDivision(ProxyArch.Session session): Got exception!", Logger.LogLevel.Exception, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Used to load data from a contract, parent object and association object.
    /// </summary>
    /// <param name="data">Data contract</param>
    /// <param name="parent">The parent object</param>
    internal DipFluxDivision(Contracts.Data.Business.Objects.DipFluxDivision data, IObject parent, Session session)
      : base(session)
    {
      SetParent(parent, true);
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Used to load data from a contract, parent object and association id.
    /// </summary>
    /// <param name="data">Data contract</param>
    /// <param name="parent">The parent object</param>
    /// <param name="aid">The MES object association type</param>
    internal DipFluxDivision(Contracts.Data.Business.Objects.DipFluxDivision data, IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false); LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Used to create from a create notification
    /// </summary>
    /// <param name="parent">The parent object</param>
    internal DipFluxDivision(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
      : base(session, notificationCreate)
    {
      SetParent(parent, false);
      UpdateObjectType(ObjectType.DipFluxDivision);
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }
    /// <summary>
    /// Used to create from an ID.
    /// </summary>
    /// <param name="parent">The parent object</param>
    /// <param name="aid">The MES object association type</param>
    internal DipFluxDivision(IObject parent, AssociationId aid, Session session)
      : base(session)
    {
      SetParent(parent, false);
      UpdateObjectType(ObjectType.DipFluxDivision);
      _aid = aid;
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      Contracts.Data.Business.Objects.DipFluxDivision tmpData = data as Contracts.Data.Business.Objects.DipFluxDivision;
      if (tmpData != null) LoadData(tmpData);
    }

    internal void LoadData(Contracts.Data.Business.Objects.DipFluxDivision data)
    {
      lock (LockObject)
      {
        if (IsLoaded && IsResourceObject) return;

        Logger.DoLog("Loading DipFluxDivision with OID: {0}", data.OID);
        IsLoaded = false;
        
        if (data.OID < 0)
        {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
            data.OID = SessionInstance.MapOids[data.OID];
          }
        }

        SetOid(data.OID);

        _fieldFluxThickness = data.FluxThickness;
        SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
        base.LoadData(data);
        _fieldFluxMaterialId.SetOID(data.FluxMaterial, SessionInstance); _fieldFluxMaterial = null;
        if (this.IsResourceObject) { SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this); }
        UpdateObjectType(ObjectType.DipFluxDivision);
        OnLoadDataComplete(data);
        IsLoaded = true;
      }
    }


    #endregion Constructors

    #region Public Methods
    public override void Reload()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision.Reload()");
      }
      for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
            continue;
          }

          Contracts.Data.Business.Objects.DipFluxDivision data = GetChannel().Reload(OID, ParentId, ServerObjectId);
          LoadData(data);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException comEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
        }
        catch (System.Exception ex)
        {
          Logger.DoLog("DipFluxDivision.Reload(): Got exception!", Logger.LogLevel.Exception, ex);
          throw;
        }
      }
    }

    #endregion Public Methods


    #region Properties
    [Documentation(@"Defines the thickness (level) of the dip flux. This attribute uses the optimizer to bind with the flux thickness, which is defined in the component shapes dip handling info. Unit is [micro meter]")]
    [DefaultValue(100)]
    [RangeValue(0, 999999)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public Int32 FluxThickness
    {
      get
      {
        return _fieldFluxThickness;
      }
      set
      {
        if (_fieldFluxThickness.Equals(value)) return;
        using (TransactionScope ts = new TransactionScope(SessionInstance))
        {
          for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
                continue;
              }

              GetChannel().set_FluxThickness(OID, ParentId, ServerObjectId, value);
              RollbackManager.Set(_fieldFluxThickness, PropertyId.DipFluxDivision_FluxThickness, this);
              _fieldFluxThickness = value;
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (System.ServiceModel.CommunicationException comEx)
            {
              ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
            }
            catch (System.Exception ex)
            {
              Logger.DoLog("DipFluxDivision:int FluxThickness: Got exception!", Logger.LogLevel.Exception, ex);
              throw;
            }
          }
          ts.Commit();
        }
      }
    }

    [Documentation(@"Coupler to the flux material, which is used in the division. The optimizer will bind the component shapes, which have the same flux material configured to this dip flux division in case the required and the configured flux thickness levels are equal.")]
    [DefaultValue(null)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Coupler)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SPIEditor(@"Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", @"Siemens.SiplacePro.Framework")]
    public ProcessMaterial FluxMaterial
    {
      get
      {
        try
        {
          if (_fieldFluxMaterial == null) { if (_fieldFluxMaterialId.IsLoaded) { _fieldFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldFluxMaterialId); } }
        }
        catch (Exception ex)
        {
          Logger.DoLog("DipFluxDivision:ProxyBiz.ProcessMaterial FluxMaterial: Got exception!", Logger.LogLevel.Exception, ex);
          throw;
        }

        return _fieldFluxMaterial;
      }
      set
      {
        if ((_fieldFluxMaterial != null && _fieldFluxMaterial.Equals(value)) || (!_fieldFluxMaterialId.IsLoaded && value == null)) return;

        ValidateObjectSessionInstances(value);

        using (TransactionScope ts = new TransactionScope(SessionInstance))
        {
          for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
                continue;
              }

              if (value != null) { GetChannel().set_FluxMaterialRef(OID, ParentId, ServerObjectId, (int?)value.OID); _fieldFluxMaterial = FluxMaterial; _fieldFluxMaterialId.SetOID(value.OID, SessionInstance); RollbackManager.Set(_fieldFluxMaterial, PropertyId.DipFluxDivision_FluxMaterialRef, this); _fieldFluxMaterial = value; }
              else { GetChannel().set_FluxMaterial(OID, ParentId, ServerObjectId, (int?)null); _fieldFluxMaterial = FluxMaterial; _fieldFluxMaterialId.SetOID(0, SessionInstance); RollbackManager.Set(_fieldFluxMaterial, PropertyId.DipFluxDivision_FluxMaterialRef, this); _fieldFluxMaterial = null; }
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (System.ServiceModel.CommunicationException comEx)
            {
              ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
            }
            catch (System.Exception ex)
            {
              Logger.DoLog("DipFluxDivision:ProxyBiz.ProcessMaterial FluxMaterial: Got exception!", Logger.LogLevel.Exception, ex);
              throw;
            }
          }
          ts.Commit();
        }
      }
    }


    #endregion Properties

    protected override void OnUpdatedAssociation()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision.OnUpdatedAssociation()");
      }
      for (int NoOfRetry = 0; NoOfRetry < SessionInstance.MaxNumberOfRetryAttempts; )
      {
        try
        {
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref NoOfRetry);
            continue;
          }

          GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (System.ServiceModel.CommunicationException comEx)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, comEx, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref NoOfRetry, socketException, SessionInstance);
        }
        catch (System.Exception ex)
        {
          Logger.DoLog("DipFluxDivision.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Exception, ex);
          throw;
        }
      }
    }


    #region IProxy Members

    private Contracts.Service.Business.Objects.IDipFluxDivision GetChannel()
    {
      return SessionManager.GetChannel<Contracts.Service.Business.Objects.IDipFluxDivision>("IDipFluxDivision", SessionInstance);
    }

    object IProxy.GetProxy()
    {
      return GetChannel();
    }

    #endregion

    #region IObject Members

    internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
    {
      AssociationId aid = (AssociationId)notificationCreate.AID_Int;
      OnCustomProcessCreateNotification(notificationCreate);
    }

    internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
    {
      return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
    }

    internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
    {
      foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
      {
        int version = updatePacket.Version;
        switch ((PropertyId)updatePacket.PropertyId_Int)
        {

          case PropertyId.DipFluxDivision_FluxThickness:
          this.SetVersionAndUpdate(PropertyId.DipFluxDivision_FluxThickness, version, ref _fieldFluxThickness, (Int32)updatePacket.NewValue);
          break;


          case PropertyId.DipFluxDivision_FluxMaterialRef:
          this.SetVersionAndUpdateReference(PropertyId.DipFluxDivision_FluxMaterialRef, version, ref _fieldFluxMaterial, _fieldFluxMaterialId, (Int32)updatePacket.NewValue);
          break;

          default:
            OnCustomProcessUpdateNotification(updatePacket);
            break;
        }
      }
    }

    public override IObject FindObject(int nOid)
    {
      IObject ret = null;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision[{1}]:FindObject({0})", nOid, OID);
      }
      try
      {
        ret = InternalFindObject(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.FindObject(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
      finally
      {
        if (ret != null)
        {
          Logger.DoLog("DipFluxDivision[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DipFluxDivision[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }
      return ret;
    }

    public override IObject FindObjectDeep(int nOid)
    {
      IObject ret = null;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision[{1}]:FindObjectDeep({0})", nOid, OID);
      }
      try
      {
        ret = InternalFindObjectDeep(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.FindObjectDeep(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
      finally
      {
        if (ret != null)
        {
          Logger.DoLog("DipFluxDivision[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DipFluxDivision[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }
      return ret;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }
      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.GetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
      finally
      {
        Logger.DoLog("DipFluxDivision[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }

    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      if (childObjects == null) throw new ArgumentNullException("childObjects");
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.GetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject ret = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }
      try
      {
        ret = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.FindServerObject(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
      finally
      {
        if (ret != null)
        {
          Logger.DoLog("DipFluxDivision[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("DipFluxDivision[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return ret;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool ret = false;
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting DipFluxDivision[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }
      try
      {
        ret = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
      finally
      {
        Logger.DoLog("DipFluxDivision[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
      }
      return ret;
    }

    #endregion

    #region IUndo Members

    void IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
    {
      Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty up = operation[0];
      PropertyId currentProperty = up.Id;
      object currentValue = up.Value;
      switch (currentProperty)
      {

      case PropertyId.DipFluxDivision_FluxThickness: Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + currentProperty + "] Value ] [" + _fieldFluxThickness + "] Orig Value = [" + currentValue + "].", "Undo"); 
      object val0 = _fieldFluxThickness; _fieldFluxThickness = (Int32)currentValue; currentValue = val0; 
      break;
      case PropertyId.DipFluxDivision_FluxMaterialRef: Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + currentProperty + "] Value ] [" + _fieldFluxMaterial + "] Orig Value = [" + currentValue + "]."	, "Undo"); 
      object val21 = _fieldFluxMaterial; _fieldFluxMaterial = (ProcessMaterial)currentValue; ;if(_fieldFluxMaterial != null) { _fieldFluxMaterialId.SetOID(_fieldFluxMaterial.OID, SessionInstance); } else { _fieldFluxMaterialId.SetOID(0, SessionInstance); }; currentValue = val21; 
      break;

      default:
        currentValue = OnCustomUndo(currentProperty, currentValue);
        break;
      }
      up.Value = currentValue;
    }

    #endregion



    #region IObject Members

    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        if (OID == nOid) { return this; }
        IObject ret = null;
        ret = OnInternalFindObject(nOid);
        
        return ret;
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject ret = null;
        if (OID == nOid) { return this; }

        if (_fieldFluxMaterial == null && _fieldFluxMaterialId.IsLoaded)
        {
          _fieldFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldFluxMaterialId);
        }
        if (_fieldFluxMaterial != null)
        {
          ret = ((InternalIObject)_fieldFluxMaterial).InternalFindObjectDeep(nOid);
          if (ret != null) { return ret; }
          if (_fieldFluxMaterial.OID == nOid) { return _fieldFluxMaterial; }
        }

        ret = OnInternalFindObjectDeep(nOid);
        
        return ret;
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject ret = null;

        if (_fieldFluxMaterialId.IsLoaded && _fieldFluxMaterialId.OID == nServerObjectId)
        {
          if (_fieldFluxMaterial == null)
          {
            _fieldFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldFluxMaterialId);
          }
          Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldFluxMaterial.ObjectType);
          return _fieldFluxMaterial;
        }
        ret = OnInternalFindServerObject(nServerObjectId);
        return ret;
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      try
      {
        nHierarchyLevel++;
        if (!bOnlyIncludeLoaded)
        {
          if (_fieldFluxMaterial == null && _fieldFluxMaterialId.IsLoaded)
          {
            _fieldFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldFluxMaterialId);
          }
        }

        if (_fieldFluxMaterial != null && _fieldFluxMaterial.IsServerObject)
        {
          if (!dictServerObjects.ContainsKey(_fieldFluxMaterial)) { dictServerObjects.Add(_fieldFluxMaterial, nHierarchyLevel); }
          ((InternalIObject)_fieldFluxMaterial).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }
        OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
      try
      {
        childObjects.Add(this);
        OnInternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }

    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        if (OID == nOid) { return true; }
        if (_fieldFluxMaterial != null)
        {
          if (((InternalIObject)_fieldFluxMaterial).InternalIsReferencedInHierarchy(nOid)) { return true; }
          if (_fieldFluxMaterial.OID == nOid) { return true; }
        }
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("DipFluxDivision.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, ex);
        throw;
      }
    }


    #endregion

    #endregion Methods


  }

}
