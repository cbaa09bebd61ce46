using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.Drawing;
using System.Security;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using CarrierTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType;
using ObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using Point3dData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  /// <summary>
  /// Defines a carrier type (e.g., "Vacuum tray" or "Waffle pack tray" or "Stencil fixture". Carrier types specify a carrier's 
  /// physical properties, including its dimensions (in mm's), its zero point offset from its origin, the maximum number of reserves 
  /// (not user definable), its color the tray reserve reference corner. 
  /// </summary>
  [Serializable]
  public sealed class CarrierType : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
  {
    /// <summary>
    /// INTERNAL ONLY Implementing IDeserializationCallback is required so additional things can be done after the 
    /// object has been deserialized
    /// </summary>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // The session must be set before the cache lookup below, because _session is read right
      // after this.
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      // Only do manual work for resource objects since they are the only ones that get sent across the wire
      if (_session != null && IsResourceObject)
      {
        // Only resource objects are registered again after deserialization, keyed by the OID that
        // came with the serialized state.
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }

      // Part of the proper handling of parents and children from the serialized side needs to be added from the other side.
      SetParentsAfterDeserialization();
    }
    internal CarrierType()
    {
    }
    /// <summary>
    /// INTERNAL USE ONLY Constructs an instance of type <see cref="CarrierType"/>
    /// </summary>

    internal CarrierType(CarrierTypeData data, IObject parent, Session session)
      : base(session)
    {

      // The parent must be set before LoadData, because loading creates Id objects that depend on
      // it.
      SetParent(parent, false); // Needed to be able to create Id objects
      LoadData(data);

      // Caching comes last, once the OID and the data are both in place.
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// INTERNAL ONLY Constructs an instance of type <see cref="CarrierType"/>
    /// </summary>
    internal CarrierType(IObject parent, AssociationId aid, Session session)
      : base(session)
    {

      SetParent(parent, false);
      _aid = aid;

      // In a cutchange mode of serialization new instances might be created that are just a reference. But the
      // client object MUST be seen as loaded because without additional loading there can be no
      // difference between the server and client object.
      IsLoaded = true;
      // Note that this element has been created while in the context of another object's loading so we
      // don't want to ask the server again for information.

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// INTERNAL ONLY Constructs an instance of type <see cref="CarrierType"/>
    /// </summary>
    internal CarrierType(CarrierTypeData data, IObject parent, AssociationId aid, Session session)
      : base(session)
    {

      SetParent(parent, false);
      LoadData(data);

      // The association id is set after LoadData, so LoadData runs while _aid is still unset.
      _aid = aid;

      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// INTERNAL ONLY Implements <see cref="NonServerObjectBase.LoadDataFromBase"/>
    /// </summary>
    internal override void LoadDataFromBase(ObjectBaseData data)
    {
      // Data of any other type, or null, is silently ignored and the object stays as it was.
      var dataPom = data as CarrierTypeData;
      if (dataPom != null)
      {
        LoadData(dataPom);
      }
    }


    /// <summary>
    /// INTERNAL ONLY Loads the data into the object
    /// </summary>
    internal void LoadData(CarrierTypeData data)
    {
      lock (LockObject)
      {
        Logger.DoLog("Loading CarrierType with OID: {0}", data.OID);
        // A resource object that is already loaded is never reloaded, so later server data cannot
        // overwrite its fields or rebuild its receptacle list.
        if (IsLoaded && IsResourceObject)
        {
          return;
        }

        // Setting the IsLoad to false ensures that instance properties NEVER fire change events until the
        // object is completely loaded.
        IsLoaded = false;

        // A negative OID marks an object the server does not know yet. When the session has a
        // mapping for it, the mapped OID replaces it, and it is written back into data, so the
        // caller's data object changes too.
        if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID)) //*Implicitly mark this object as new(temporary)
        {
          // this object in the Proxy does not yet exist in the server, so get a compatible OID
          data.OID = SessionInstance.MapOids[data.OID];
        }
        // The OID must be final before the object goes into the cache below, because the cache is
        // keyed by OID.
        SetOid(data.OID);

        #region rMr fieldsetters

        _fieldMaxReserveCount = data.MaxReserveCount;

        _fieldSizeY = data.SizeY;

        _fieldSizeZ = data.SizeZ;

        _fieldSizeX = data.SizeX;

        _fieldOffsetZeroPointX = data.OffsetZeroPointX;

        _fieldOffsetZeroPointY = data.OffsetZeroPointY;

        _fieldOffsetZeroPointZ = data.OffsetZeroPointZ;

        _fieldColor = data.Color;

        // Casting an int to an enum accepts any value, including ones with no named member. The
        // getter returns whatever number arrived here.
        _fieldTrayReferenceCorner = (TrayReferenceCorner)data.TrayReferenceCorner_Int;

        _fieldStaticHeightRestriction = data.StaticHeightRestriction;


        #endregion

        // The base load runs after the typed fields are copied, and before the object is marked as
        // a resource object and cached.
        base.LoadData(data);

        // Now the object is a valid resource object.
        SetAsResourceObject();

        SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

        #region InitializeCollections

        // The list is rebuilt on every load that gets past the early return, so earlier entries
        // are dropped rather than merged. A null ReceptacleLocations in the data leaves the list
        // empty, not null.
        _fieldReceptacleLocations = new ListProxy<Point3d>(SessionInstance, this, false, false);
        if (data.ReceptacleLocations != null)
        {
          foreach (Point3dData curdata in data.ReceptacleLocations)
          {
            // Existing Point3d instances are reused through the session cache, so the same point
            // object may also appear in another collection.
            Point3d newOrExisting = ObjectInstanceHelper.GetOrCreateStaticNonserver<Point3dData, Point3d>(SessionInstance, curdata,  _fieldReceptacleLocations);
            // this is a new Point3d or an existing point 3d that belongs to another collection. for the object
            // cache it is important that each collection only contains the removed or added objects.
              _fieldReceptacleLocations.AddInternal(newOrExisting, -1);
          }
        }

        #endregion InitializeCollections

        // Change events are enabled again only once the fields, the cache entry and the collection
        // are all in place.
        IsLoaded = true;
      }
    }

    /// <summary>
    /// This is intentionally empty: a read-only carrier type is not refreshed from the server after
    /// its first load.
    /// </summary>
    public override void Reload()
    {
    }

    #region IMPLEMENTATION: CarrierType

    [Model(true), Documentation("Maximum number of trays (e.g., tray reserves) a carrier can hold."+
        "Read only."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public int MaxReserveCount
    {
      get
      {
        return _fieldMaxReserveCount;
      }
    }


    [Model(true), Documentation("Read-only locations of the receptacle origins."),
    CollectionType("Point3d",CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object),
    PropertyStereoType(PropertyType.Collection),
    TypeConverter(typeof(ExpandableObjectConverter))]
    public ListProxy<Point3d> ReceptacleLocations
    {
      get
      {
        return _fieldReceptacleLocations;
      }
    }
    [Model(true), Documentation("The overall y dimension of the clear (e.g., not filled with solder paste) area of the stencil aperture. "+
        "Default: 0.0"), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double SizeY
    {
      get
      {
        return _fieldSizeY;
      }
    }

    [Model(true), Documentation("Read only. Z dimensions (height) of an object."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double SizeZ
    {
      get
      {
        return _fieldSizeZ;
      }
    }

    [Model(true), Documentation("X dimension of an object (in mm's)."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double SizeX
    {
      get
      {
        return _fieldSizeX;
      }
    }

    [Model(true), Documentation("Offset X vector from object's origin to zero point of its current position. "+
        "For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  "+
        "The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle "+
        "pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's)."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double OffsetZeroPointX
    {
      get
      {
        return _fieldOffsetZeroPointX;
      }
    }

    [Model(true), Documentation("Offset Y vector from object's origin to 0 point of current position. "+
        "For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  "+
        "The ZeroPointY Offset is the vector from that origin to the Y coordinate to the lower-left corner of the actual waffle "+
        "pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's)."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double OffsetZeroPointY
    {
      get
      {
        return _fieldOffsetZeroPointY;
      }
    }

    [Model(true), Documentation("Offset Z vector from object's origin to 0 point of current position. "+
        "For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  "+
        "The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle "+
        "pack tray (or tray reserve).  This property is user-defined for Receptacle only."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive)]
    public double OffsetZeroPointZ
    {
      get
      {
        return _fieldOffsetZeroPointZ;
      }
    }

    [Model(true), Documentation("Changes an object's color in SIPLACE Pro Desk."), DefaultValue(null), PropertyStereoType(PropertyType.Primitive)]
    public Color Color
    {
      get
      {
        return _fieldColor;
      }
    }

    [Model(true), Documentation("Set the reference corner of the tray reserve on the carrier. "+
        "From this corner the tray offset values are calculated."), DefaultValue(TrayReferenceCorner.FrontLeft)]
    public TrayReferenceCorner TrayReferenceCorner
    {
      get
      {
        return (TrayReferenceCorner)_fieldTrayReferenceCorner;
      }
    }

    /// <summary>
    /// A value of 0 means there is no height restriction. Only values greater than 0 restrict the
    /// height.
    /// </summary>
    [Model(true), Documentation("If greater than 0.0 the height of the tray and the component on it is restricted to this value."), DefaultValue(0), PropertyStereoType(PropertyType.Primitive), RangeValue(0, 9999)]
    public double StaticHeightRestriction
    {
      get
      {
        return _fieldStaticHeightRestriction;
      }
    }

    /// <summary>
    /// The function GetSize() returns the sizes of the carrier types
    /// in x,y,z in mm.
    /// </summary>
    /// <param name="pdX">Returns the x size in [mm].</param>
    /// <param name="pdY">Returns the y size in [mm].</param>
    /// <param name="pdZ">Returns the z size in [mm].</param>

    public void GetSize(out double pdX, out double pdY, out double pdZ)
    {
      try
      {
        double dX_ICarrierType = 0;
        double dY_ICarrierType = 0;
        double dZ_ICarrierType = 0;

        // Out parameters must be assigned before any path can leave the method, so they start at
        // 0.
        pdX = 0;
        pdY = 0;
        pdZ = 0;

        using (var scope = new TransactionScope(SessionInstance))
        {
          int retry = 0;
          // The loop retries the remote call up to MaxNumberOfRetryAttempts times. If no attempt
          // succeeds and the helpers do not throw, the outputs stay 0 and the scope still commits.
          while (retry < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // While the service is marked dead and the session is not initializing, no remote
              // call is made; ForceCheckAlive is tried instead. It gets retry by reference, so
              // these probes also count toward the limit.
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
              }
              else
              {
                GetChannel().GetSize(OID, ParentId, ServerObjectId, ref dX_ICarrierType, ref dY_ICarrierType, ref dZ_ICarrierType);
                // A successful call marks the session alive again, so later calls skip the
                // liveness probe.
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException se)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
            }
          }
          // The results are copied only after the loop ends, so the caller never sees partial
          // values from a failed attempt.
          pdX = dX_ICarrierType;
          pdY = dY_ICarrierType;
          pdZ = dZ_ICarrierType;
          scope.Commit();
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.GetSize(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// The function GetOffsetZeroPoint () returns the offset of the
    /// zero point in x,y and the z-Offset in mm.
    /// </summary>
    /// <param name="pdX">Returns the x offset in [mm].</param>
    /// <param name="pdY">Returns the y offset in [mm].</param>
    /// <param name="pdZ">Returns the z offset in [mm].</param>

    public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
    {
      try
      {
        double dX_ICarrierType = 0;
        double dY_ICarrierType = 0;
        double dZ_ICarrierType = 0;

        pdX = 0;
        pdY = 0;
        pdZ = 0;

        using (var scope = new TransactionScope(SessionInstance))
        {
          int retry = 0;
          // This uses the same retry and liveness rules as GetSize. If every attempt fails without
          // an exception, the caller gets zero offsets.
          while (retry < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
              }
              else
              {
                GetChannel().GetOffsetZeroPoint(OID, ParentId, ServerObjectId, ref dX_ICarrierType, ref dY_ICarrierType, ref dZ_ICarrierType);
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException se)
            {
              ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
            }
          }
          pdX = dX_ICarrierType;
          pdY = dY_ICarrierType;
          pdZ = dZ_ICarrierType;
          scope.Commit();
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// A new channel is asked for on each call through the session manager, keyed by the contract
    /// name.
    /// </summary>
    private ICarrierType GetChannel()
    {
      return SessionManager.GetChannel<ICarrierType>("ICarrierType", SessionInstance); ;
    }

    /// <summary>
    /// Returns the proxy object being used to communicate and request services from the SIPLACE Pro
    /// server via the Windows Communication Framework (WCF).
    /// </summary>
    object IProxy.GetProxy()
    {
      return GetChannel();
    }

    public override IObject FindObject(int nOid)
    {
      IObject oRetVal = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting CarrierType[{1}]:FindObject({0})", nOid, OID);
      }
      try
      {
        oRetVal = InternalFindObject(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (oRetVal != null)
        {
          Logger.DoLog("CarrierType[{2}].FindObject({0}) found object type: {1}", nOid, oRetVal.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("CarrierType[{1}].FindObject({0}) did not find Object", nOid, OID);
        }

      }
      return oRetVal;
    }
    public override IObject FindObjectDeep(int nOid)
    {
      IObject oRetVal = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting CarrierType[{1}]:FindObjectDeep({0})", nOid, OID);
      }
      try
      {
        oRetVal = InternalFindObjectDeep(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (oRetVal != null)
        {
          Logger.DoLog("CarrierType[{2}].FindObjectDeep({0}) found object type: {1}", nOid, oRetVal.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("CarrierType[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }
      return oRetVal;
    }

    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
      // The null check happens before logging, so the finally block can read
      // dictServerObjects.Count safely.
      if (dictServerObjects == null)
        throw new ArgumentNullException("dictServerObjects");


      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting CarrierType[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
      }

      try
      {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        // Because InternalGetChildServerObjects is empty, the count logged here is just what the
        // caller passed in.
        Logger.DoLog("CarrierType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
      }
    }
    public override void GetChildSubObjects(List<IObject> childObjects)
    {
      if (childObjects == null)
        throw new ArgumentNullException("childObjects");
      try
      {
        InternalGetChildSubObjects(childObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    public override IObject FindServerObject(int nServerObjectId)
    {
      IObject oRetVal = null;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting CarrierType[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }
      try
      {
        oRetVal = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        if (oRetVal != null)
        {
          Logger.DoLog("CarrierType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, oRetVal.GetType().Name, OID);
        }
        else
        {
          Logger.DoLog("CarrierType[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return oRetVal;
    }

    public override bool IsReferencedInHierarchy(int nOid)
    {
      bool bRetVal = false;

      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting CarrierType[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }
      try
      {
        bRetVal = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
      finally
      {
        Logger.DoLog("CarrierType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetVal, OID);
      }
      return bRetVal;
    }

    /// <summary>
    /// Handles undo operations for this type
    /// </summary>
    void IUndo.Undo(UndoOperation operation)
    {
      var _undoTargetProperty = operation[0];
      PropertyId _oid = _undoTargetProperty.Id;
      object _undoTargetValue = _undoTargetProperty.Value;

      switch (_oid)
      {
        //MaxReserveCount<<
        case PropertyId.CarrierType_MaxReserveCount:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldMaxReserveCount +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            // Unboxing needs the stored object to be exactly an int. A boxed long or double in the
            // operation throws InvalidCastException here, before any field has changed.
            int value = (int) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldMaxReserveCount;
            this._fieldMaxReserveCount = value;
          }
          break;
        //SizeY<<
        case PropertyId.CarrierType_SizeY:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldSizeY +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldSizeY;
            this._fieldSizeY = value;
          }
          break;
        //SizeZ<<
        case PropertyId.CarrierType_SizeZ:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldSizeZ +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldSizeZ;
            this._fieldSizeZ = value;
          }
          break;
        //SizeX<<
        case PropertyId.CarrierType_SizeX:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldSizeX +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldSizeX;
            this._fieldSizeX = value;
          }
          break;
        //OffsetZeroPointX<<
        case PropertyId.CarrierType_OffsetZeroPointX:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldOffsetZeroPointX +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldOffsetZeroPointX;
            this._fieldOffsetZeroPointX = value;
          }
          break;
        //OffsetZeroPointY<<
        case PropertyId.CarrierType_OffsetZeroPointY:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldOffsetZeroPointY +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldOffsetZeroPointY;
            this._fieldOffsetZeroPointY = value;
          }
          break;
        //OffsetZeroPointZ<<
        case PropertyId.CarrierType_OffsetZeroPointZ:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldOffsetZeroPointZ +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldOffsetZeroPointZ;
            this._fieldOffsetZeroPointZ = value;
          }
          break;
        //Color<<
        case PropertyId.CarrierType_Color:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldColor +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            Color value = (Color) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldColor;
            this._fieldColor = value;
          }
          break;
        //TrayReferenceCorner<<
        case PropertyId.CarrierType_TrayReferenceCorner:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldTrayReferenceCorner +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            // Like the other cases, this swaps values without raising change events. Callers must
            // not expect property notifications from an undo.
            TrayReferenceCorner value = (TrayReferenceCorner)_undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldTrayReferenceCorner;
            this._fieldTrayReferenceCorner = value;
          }
          break;
        //StaticHeightRestriction<<
        case PropertyId.CarrierType_StaticHeightRestriction:
          {
            Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + _oid + "] Value ] [" + _fieldStaticHeightRestriction +
                "] Orig Value = [" + _undoTargetValue + "].", "Undo");

            double value = (double) _undoTargetValue;

            //+Copy current Value to the backup
            //+Restore original value
            _undoTargetValue = this._fieldStaticHeightRestriction;
            this._fieldStaticHeightRestriction = value;
          }
          break;
        default:
          // Property ids this type does not own are handed to the base class, and its return value
          // becomes the new backup in the same way as for the cases above.
          _undoTargetValue = base.OnCustomUndo(_oid, _undoTargetValue);
          break;
      }
      // Writing the displaced value back into the operation turns the undo entry into its own
      // inverse, so applying the same operation again restores the value that undo just replaced.
      _undoTargetProperty.Value = _undoTargetValue;
    }

    #endregion Carrier Type IMPLEMENTATION

    #region MODEL IMPLEMENTATION

    /// <summary>
    /// This shallow search checks only this object's own OID, then the base hook. Receptacle
    /// locations are searched only by InternalFindObjectDeep.
    /// </summary>
    public override IObject InternalFindObject(int nOid)
    {
      try
      {
        // Am I the object asked for?
        if (this.OID == nOid)
        {
          return this;
        }
        IObject oRetVal = null;
        oRetVal = OnInternalFindObject(nOid);
        return oRetVal;
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    public override IObject InternalFindObjectDeep(int nOid)
    {
      try
      {
        IObject oRetVal = null;

        // Am I the object asked for?
        if (this.OID == nOid)
        {
          return this;
        }
        // Ask children objects now
        if (_fieldReceptacleLocations != null)
        {
          oRetVal = ((InternalIObject)_fieldReceptacleLocations).InternalFindObjectDeep(nOid);
          if (oRetVal != null)
          {
            return oRetVal;
          }
          // Am I the object asked for?
          if (((IObject)_fieldReceptacleLocations).OID == nOid)
          {
            return _fieldReceptacleLocations;
          }
        }

        oRetVal = OnInternalFindObjectDeep(nOid);
        return oRetVal;
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    public override IObject InternalFindServerObject(int nServerObjectId)
    {
      try
      {
        IObject oRetVal = null;
        // Ask children objects now

        // Let general code get the child objects, no need to duplicate the code.
        // It will increase overall performance.
        if (_fieldReceptacleLocations != null)
        {
          oRetVal = ((InternalIObject)_fieldReceptacleLocations).InternalFindServerObject(nServerObjectId);
          if (oRetVal != null)
          {
            return oRetVal;
          }
        }
        oRetVal = OnInternalFindServerObject(nServerObjectId);
        return oRetVal;
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }
    /// <summary>
    /// This object has no child server objects, so the dictionary is left unchanged.
    /// </summary>
    public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
    {
    }

    /// <summary>
    /// No sub-objects are reported. Receptacle locations are reachable only through the find
    /// methods.
    /// </summary>
    public override void InternalGetChildSubObjects(List<IObject> childObjects)
    {
    }

    /// <summary>
    /// This searches in the same order as the deep find: this object first, then the list items,
    /// then the list, then the base hook.
    /// </summary>
    public override bool InternalIsReferencedInHierarchy(int nOid)
    {
      try
      {
        // Am I the object asked for?
        if (this.OID == nOid)
        {
          return true;
        }
        // Ask children objects now

        // Let general code get the child objects, no need to duplicate the code.
        // It will increase overall performance.
        if (_fieldReceptacleLocations != null)
        {
          if (((InternalIObject)_fieldReceptacleLocations).InternalIsReferencedInHierarchy(nOid))
          {
            return true;
          }

          // Am I the object asked for?
          if (((IObject)_fieldReceptacleLocations).OID == nOid)
          {
            return true;
          }
        }
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception ex)
      {
        Logger.DoLog("CarrierType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }



    #region backing_storage

    private int _fieldMaxReserveCount = 0;
    private double _fieldSizeY = 0;
    private double _fieldSizeZ = 0;
    private double _fieldSizeX = 0;
    private double _fieldOffsetZeroPointX = 0;
    private double _fieldOffsetZeroPointY = 0;
    private double _fieldOffsetZeroPointZ = 0;
    /// <summary>
    /// FrontLeft is the default until LoadData runs. It matches the DefaultValue attribute on the
    /// property.
    /// </summary>
    private TrayReferenceCorner _fieldTrayReferenceCorner = TrayReferenceCorner.FrontLeft;
    private double _fieldStaticHeightRestriction = 0;
    private ListProxy<Point3d> _fieldReceptacleLocations;
    /// <summary>
    /// Color is a struct, so before loading this holds the default Color value, not null, even
    /// though the attribute declares a null default.
    /// </summary>
    private Color _fieldColor;

    #endregion backing_storage


    #endregion MODEL IMPLEMENTATION

  }
}
