using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
  [Serializable] 
  public sealed class StaticTable : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
    [DefaultValue(Globals.DEGTORAD * 0)]
    [Documentation("Assign the angle of rotation (degrees)")]
    public double AngleDegrees {
      // Read-only; derived from Angle, which is held in radians, by applying Globals.RADTODEG.
      get {
        return Globals.RADTODEG * Angle;
      }
    }

    /// <summary>
    /// Method responsible for setting the correct value for property "FeederSetupRuleList"
    /// </summary>
    /// <param name="proxyReturn">
    /// The value that has been retrieved from contract
    /// </param>
    /// <returns>
    /// The value to be returned to the client
    /// </returns>
    FeederSetupRuleList OnGetFeederSetupRuleListBusinessRuleCheck(FeederSetupRuleList proxyReturn, IFeederType feederType) {
      // Post-processing hook for GetFeederSetupRuleList. It may be given null and currently
      // returns its input.
      return proxyReturn;
    }

    /// <summary>
    /// Called after deserialization has finished
    /// </summary>
    /// <param name="sender">
    /// Sender
    /// </param>
    void IDeserializationCallback.OnDeserialization(object sender) {
      // The session has to be set first, because the cache registration below reads _session.
      SetSessionInstance(Session.InitializingSessionForDeserialization);

      // And add to object cache
      if ((_session != null) && (IsResourceObject)) {
            _session.ObjectCache.AddStaticNonServer(OID, this);
        }

      // Set parents for properties
      SetParentsAfterDeserialization();
    }

    #region Private Sub-Type Fields

    readonly Coupler _fieldTypeId = new Coupler();
    TableType _fieldType;

    /// <summary>
    /// Parameterless constructor, used for deserialization. Session and fields are set later in
    /// OnDeserialization.
    /// </summary>
    internal StaticTable() :
      base() {
    }

    /// <summary>
    /// Builds the table from contract data. The parent is set before loading so the cache
    /// registration at the end can use it.
    /// </summary>
    internal StaticTable(
        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable data,
        IObject parent,
        Session session)
      : base(session) {
      this.SetParent(parent, false);
      this.LoadData(data);
      this.AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates an association-only placeholder. It is marked loaded without any data, so every
    /// field keeps its default: offsets and angle 0, insert CotS, selector Default.
    /// </summary>
    internal StaticTable(
        IObject parent,
        Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
        Session session)
      : base(session) {
      this.SetParent(parent, false);
      this._aid = aid;
      this.IsLoaded = true;
      this.AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Same as the data constructor, but also records the association id. It is set after LoadData,
    /// so this value is the one kept.
    /// </summary>
    internal StaticTable(
        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable data,
        IObject parent,
        Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid,
        Session session)
      : base(session) {
      this.SetParent(parent, false);
      this.LoadData(data);
      this._aid = aid;
      this.AddToServerObjectSubObjectCache(parent);
    }

    #endregion

    #region Other Private Fields

    double _fieldAngle = 0;

    double _fieldOffsetX = 0;

    double _fieldOffsetY = 0;

    double _fieldOffsetZ = 0;

    int _fieldSubID = 0;

    TableInsertTypeId _fieldTableInsert = TableInsertTypeId.CotS
    ;

    int _fieldNozzleChangerPositionIndex = 0;

    int _fieldTablePositionId = 0;

    StaticTableTravelRangeSelector _fieldHeadTravelRangeSelector = StaticTableTravelRangeSelector.Default
    ;

    #region Collection Types Fields

    DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs, FeederSetupRuleList> _fieldFeederSetupRuleOverrides;
    #endregion

    #endregion

    #region Internal "Load data from Data Contract" Method

    ///
    /// <summary>
    /// Loads property values from Contract Objects (including Service.Data Namespace, and Channels Namespace )
    /// </summary>
    internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
      Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable specificData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable;
      if (specificData != null) {
        this.LoadData(specificData);
      }
    }


    internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable data) {
      lock (LockObject) {

      Logger.DoLog("Loading StaticTable with OID: {0}", data.OID);

      // A resource object already loaded is shared through the object cache, so a second load
      // returns early and keeps the values it already holds.
      if ((IsLoaded) && (IsResourceObject)) {
        return;
      }

      // IsLoaded stays false while fields are being replaced and becomes true only at the end. If
      // anything below throws, the object is left marked unloaded.
      IsLoaded = false;

      

      // A negative OID stands for an object not yet given a server OID. When the session has a
      // mapping for it, the mapped OID replaces it, both on this object and in the contract data.
      if (data.OID < 0) {
        // Retrieve mapped OID
        if (SessionInstance.MapOids.ContainsKey(data.OID)) {
          data.OID = SessionInstance.MapOids[data.OID];
        }
      }
      SetOid(data.OID);

      _fieldAngle = data.Angle;
      _fieldOffsetX = data.OffsetX;
      _fieldOffsetY = data.OffsetY;
      _fieldOffsetZ = data.OffsetZ;
      _fieldSubID = data.SubID;
      // The contract carries enum fields as their raw integers, so an integer the enum does not
      // define is stored unchecked.
      _fieldTableInsert = (TableInsertTypeId)data.TableInsert_Int;
      _fieldNozzleChangerPositionIndex = data.NozzleChangerPositionIndex;
      _fieldTablePositionId = data.TablePositionId;
      // Same raw-integer cast as TableInsert: no range check is made here.
      _fieldHeadTravelRangeSelector = (StaticTableTravelRangeSelector)data.HeadTravelRangeSelector_Int;

      // Base data is loaded after the typed fields. This object is then flagged as a resource and
      // entered in the static cache under its final OID, which is why the OID mapping has to come
      // first.
      base.LoadData(data);
      this.SetAsResourceObject();
      this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);

      // Type
      _fieldTypeId.SetOID(data.Type, this.SessionInstance);
      _fieldType = null;

      // A single flag, false, for the one key/value collection argument.
      List<bool> lockedCollectionArguments = new List<bool>();
      lockedCollectionArguments.Add(false);
      // The overrides dictionary is rebuilt on every load. Entries from an earlier load are
      // dropped, and a null contract dictionary leaves it empty rather than null.
      _fieldFeederSetupRuleOverrides = new DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs, FeederSetupRuleList>(this.SessionInstance, this, false, lockedCollectionArguments);
      if (data.FeederSetupRuleOverrides_Int != null) {
        foreach (KeyValuePair<System.Int32, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList> ci in data.FeederSetupRuleOverrides_Int) {
          Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList cj = ci.Value;
          // Each rule list is fetched from, or added to, the session's static non-server
          // instances, with the overrides dictionary as its owner.
          FeederSetupRuleList ch = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList, FeederSetupRuleList>(this.SessionInstance, cj, _fieldFeederSetupRuleOverrides);
          int ck = ci.Key;
          // Integer keys from the contract are cast directly to ResourceIDs.
          _fieldFeederSetupRuleOverrides.AddInternal((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs) ck, ch);
        }
      }

      IsLoaded = true;
      }
    }

    #endregion



    #region Reload Method

    ///
    /// <summary>
    /// (Re)loads property values from the session server
    /// </summary>
    public override void Reload() {
    }

    #endregion

    #region Properties

    #region Type Property

    ///	
    /// <summary>
    /// Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).
    /// </summary>
    [DefaultValue(
      null
      )]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [Documentation(@"Use Type object property to maintain a connection to a 'type' object, which generally defined phyical attributes of an object (e.g., IFiducialType for Fiducial) as it exists at the time the link is established (e.g., static copy).")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Coupler)]
    public TableType Type {
      // The TableType is resolved lazily from the coupler and then cached. It stays null while the
      // coupler has no OID loaded.
      get {
        // Verify dependency
        if (_fieldType != null) {
          return _fieldType;
        } else {
          if (_fieldTypeId.IsLoaded) {
            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(this.SessionInstance, _fieldTypeId);
          }
        }
        return _fieldType;
      }
    }
    #endregion


    #region Angle Property

    ///	
    /// <summary>
    /// Angle as expressed in radians for offset purposes. Default: 0.0Different objects have different max/min values.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Angle as expressed in radians for offset purposes. Default: 0.0Different objects have different max/min values.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double Angle {
      get {
        return _fieldAngle;
      }
    }
    #endregion

    #region OffsetX Property

    ///	
    /// <summary>
    /// Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 480.0 Min = -480.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetX {
      get {
        return _fieldOffsetX;
      }
    }
    #endregion

    #region OffsetY Property

    ///	
    /// <summary>
    /// Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.Default: 0.0 mm.  Max/min values vary by object (e.g., IPanel's Max = 508.0 Min = -508.0 wheras IGroup's Max = 100.0 Min = -100.0)")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetY {
      get {
        return _fieldOffsetY;
      }
    }
    #endregion

    #region OffsetZ Property

    ///	
    /// <summary>
    /// Offset Z vector relative to the parent object.  Default: 0.0 mm
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Offset Z vector relative to the parent object.  Default: 0.0 mm")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public double OffsetZ {
      get {
        return _fieldOffsetZ;
      }
    }
    #endregion

    #region SubID Property

    ///	
    /// <summary>
    /// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int SubID {
      get {
        return _fieldSubID;
      }
    }
    #endregion

    #region TableInsert Property

    ///	
    /// <summary>
    /// Contains the Id of the static tables insert to which the table is assigned.
    /// </summary>
    [DefaultValue(TableInsertTypeId.CotS)]
    [Documentation(@"Contains the Id of the static tables insert to which the table is assigned.")]
    [Model(true)]
    public TableInsertTypeId TableInsert {
      get {
        return _fieldTableInsert;
      }
    }
    #endregion

    #region NozzleChangerPositionIndex Property

    ///	
    /// <summary>
    /// Index in the nozzle changer position collection
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Index in the nozzle changer position collection")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int NozzleChangerPositionIndex {
      get {
        return _fieldNozzleChangerPositionIndex;
      }
    }
    #endregion

    #region TablePositionId Property

    ///	
    /// <summary>
    /// Id of the position which the static table is representing. This is downloaded to 703 ff stations.
    /// </summary>
    [DefaultValue(0)]
    [Documentation(@"Id of the position which the static table is representing. This is downloaded to 703 ff stations.")]
    [Model(true)]
    [PropertyStereoType(PropertyType.Primitive)]
    public int TablePositionId {
      get {
        return _fieldTablePositionId;
      }
    }
    #endregion

    #region HeadTravelRangeSelector Property

    ///	
    /// <summary>
    /// Attribute is used to determine the travel range of the head in case the table is configured.
    /// </summary>
    [DefaultValue(StaticTableTravelRangeSelector.Default)]
    [Documentation(@"Attribute is used to determine the travel range of the head in case the table is configured.")]
    [Model(true)]
    public StaticTableTravelRangeSelector HeadTravelRangeSelector {
      get {
        return _fieldHeadTravelRangeSelector;
      }
    }
    #endregion

    #region FeederSetupRuleOverrides Collection

    ///	
    /// <summary>
    /// Contains the static table specific feeder setup rules, which can be used to override the table type specific Allowed feeder list.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Documentation(@"Contains the static table specific feeder setup rules, which can be used to override the table type specific Allowed feeder list.")]
    [Model(true)]
    [CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Enum)]
    [CollectionType("FeederSetupRuleList", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
    [PropertyStereoType(PropertyType.Collection)]
    public DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs, FeederSetupRuleList> FeederSetupRuleOverrides {
      get {
        return _fieldFeederSetupRuleOverrides;
      }
    }
    #endregion
    #endregion


    #region Methods

    #region GetOffset

    ///
    /// <summary>
    /// returns translation offsets of the static table
    /// </summary>
    public void GetOffset(out Double pdX, out Double pdY, out Double pdZ) {
      try {
        double dX___ = 0;
        double dY___ = 0;
        double dZ___ = 0;

        // Out parameters have to be assigned before any exit. If no attempt succeeds without
        // throwing, the caller gets 0, 0, 0.
        pdX = 0;
        pdY = 0;
        pdZ = 0;

        // Every remote call in this class follows the same pattern. It runs inside a session
        // transaction and retries up to MaxNumberOfRetryAttempts times. While the service is
        // flagged dead (and the session is not initializing), it probes liveness instead of
        // calling. ForceCheckAlive and HandleCommunicationError get the loop counter by ref, so
        // they can change how many attempts remain.
        using (TransactionScope transactionScope___ = new TransactionScope(SessionInstance)) {
          for (var i___ = 0;
          i___ < SessionInstance.MaxNumberOfRetryAttempts;
          i___++) {

            try {
              if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing)) {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i___);
              }
              else {
                GetChannel().GetOffset(OID, ParentId, ServerObjectId, out dX___, out dY___, out dZ___);
                // A successful call marks the service alive again, so later calls skip the
                // liveness probe.
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
          }

          pdX = dX___;
          pdY = dY___;
          pdZ = dZ___;

          // Commit is reached only when the loop finishes without an exception escaping. A throw
          // disposes the scope without committing.
          transactionScope___.Commit();
        }
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.GetOffset(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }

    #endregion

    #region GetFeederSetupRuleList

    ///
    /// <summary>
    /// Returns FeederSetupRuleList object for the given FeederType.
    /// </summary>
    public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FeederSetupRuleList GetFeederSetupRuleList(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType feederType) {
      try {
        // The feeder type has to be an ObjectBase. Another implementation throws
        // InvalidCastException, and null throws NullReferenceException before any remote call.
        int nfeederTypeOID___ = ((ObjectBase)feederType).OID;
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FeederSetupRuleList feederSetupRuleList_return = default(Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FeederSetupRuleList);
        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList s___ = default(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList);
        using (TransactionScope transactionScope___ = new TransactionScope(SessionInstance)) {
          for (var i___ = 0;
          i___ < SessionInstance.MaxNumberOfRetryAttempts;
          i___++) {

            try {
              if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing)) {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i___);
              }
              else {
                s___ = GetChannel().GetFeederSetupRuleList(OID, ParentId, ServerObjectId, nfeederTypeOID___);
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
          }

          // Reload is called after the remote query, whether or not the query succeeded.
          Reload();

        // A null result, from the server or because no attempt succeeded, leaves the return value
        // null. Otherwise the result is wrapped as a non-server object owned by this table.
        if (s___ != null)
          feederSetupRuleList_return = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederSetupRuleList, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.FeederSetupRuleList>(this.SessionInstance, s___, this, true);

          transactionScope___.Commit();
        }
      // The hook runs after the transaction is committed, and its value is the one returned. Here
      // it passes the list through.
      feederSetupRuleList_return = OnGetFeederSetupRuleListBusinessRuleCheck(feederSetupRuleList_return, feederType);
      return feederSetupRuleList_return;
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.GetFeederSetupRuleList(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }

    #endregion

    #region IsFeederTypeAllowed

    ///
    /// <summary>
    /// Returns true if the given FeederType is in the allowed list of the FeederSetupRuleList which applies to the current NozzleChangerPositionIndex.
    /// </summary>
    public bool IsFeederTypeAllowed(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType feederType) {
      try {
        // Same cast rule as GetFeederSetupRuleList: the feeder type must be an ObjectBase and must
        // not be null.
        int nfeederTypeOID___ = ((ObjectBase)feederType).OID;
        bool isFeederTypeAllowed_return = default(bool);
        bool s___ = default(bool);
        using (TransactionScope transactionScope___ = new TransactionScope(SessionInstance)) {
          for (var i___ = 0;
          i___ < SessionInstance.MaxNumberOfRetryAttempts;
          i___++) {

            try {
              if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing)) {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i___);
              }
              else {
                s___ = GetChannel().IsFeederTypeAllowed(OID, ParentId, ServerObjectId, nfeederTypeOID___);
                SessionInstance.IsServiceAlive = true;
                break;
              }
            }
            catch (CommunicationException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException e___) {
              ReliableChannelHelper.HandleCommunicationError(ref i___, e___, SessionInstance);
            }
          }

        // If no attempt succeeds without throwing, this stays false, the same as "not allowed".
        isFeederTypeAllowed_return = s___;

          transactionScope___.Commit();
        }
      return isFeederTypeAllowed_return;
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.IsFeederTypeAllowed(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }

    #endregion
    #endregion

    #region IProxy Members

    /// <summary>
    /// GetChannel() - internal method for channel access
    /// </summary>
	/// <returns> IStaticTable </returns>
    private IStaticTable GetChannel() {
      // Channels are fetched per call from the session manager under the "IStaticTable" contract
      // name.
      return SessionManager.GetChannel<IStaticTable>("IStaticTable", SessionInstance);
    }

    /// <summary>
    /// IProxy.GetProxy() - Method required by proxies
    /// </summary>
    /// <returns> IStaticTable </returns>
    object IProxy.GetProxy() {
        return GetChannel();
    }

    #endregion

    #region IObject Methods

    #region FindObject

    ///
    /// <summary>
    /// Internal method called to facilitate searching any proxy for objects, used by ObjectLookup.
    /// </summary>
    /// <param name="nOid">
    /// The object to search for
    /// </param>
    /// <returns>
    /// An IObject interface to the search result.
    /// </returns>
    public override IObject FindObject(int nOid) {
      // The finally block logs the outcome even when the search throws, so obj starts as null.
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
        Logger.DoLog("Starting StaticTable[{1}]:FindObject({0})", nOid, OID);
      }

      try {
        obj = InternalFindObject(nOid);
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.FindObject(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
      finally {
        if (obj != null) {
          Logger.DoLog("StaticTable[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
        }
        else {
          Logger.DoLog("StaticTable[{1}].FindObject({0}) did not find Object", nOid, OID);
        }
      }

      return obj;
    }

    #endregion

    #region FindObjectDeep

    ///
    /// <summary>
    /// Internal method called to facilitate searching any proxy for objects, used by ObjectLookup
    /// </summary>
    /// <param name="nOid">
    /// The object to search for
    /// </param>
    /// <returns>
    /// An IObject interface to the search result.
    /// </returns>
    public override IObject FindObjectDeep(int nOid) {
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
        Logger.DoLog("Starting StaticTable[{1}]:FindObjectDeep({0})", nOid, OID);
      }

      try {
        obj = InternalFindObjectDeep(nOid);
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.FindObjectDeep(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
      finally {
        if (obj != null) {
          Logger.DoLog("StaticTable[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
        }
        else {
          Logger.DoLog("StaticTable[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
        }
      }
      return obj;
    }
    #endregion

    #region GetChildServerObjects

    ///
    /// <summary>
    /// Internal Method called by ServerObject.GetHierarchy  This should only be called by svr obj & should 
    /// not generate a new GetHierarchy call, instead it should return child server objects for the given
    /// object all the way down the hierarchy to the given hierarchy level.
    /// </summary>
    /// <param name="bOnlyIncludeLoaded">
    /// true to only include objects that have already been loaded, false to include non-loaded objects
    /// </param>
    /// <param name="nHierarchyLevel">
    /// Only go to this depth of hierarchy
    /// </param>
    /// <param name="dictServerObjects">
    /// A dictionary to enumerate through and add unique IServerObject keys to.
    /// </param>
    public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
          // This check has to come before the try, because the finally block reads
          // dictServerObjects.Count.
          if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

                if (Logger.IsDebugEnabled) {
                    Logger.DoLog("Starting StaticTable[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
                }
        
        try {
        InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,dictServerObjects);
        }
        catch (Exception exception) {
          Logger.DoLog("StaticTable.GetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, exception);
          throw;
        }
        finally {
                    Logger.DoLog("StaticTable[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
                }
    }
    #endregion

    #region GetChildSubObjects

    ///
    /// <summary>
    /// Internal Method called by ProxyDotNetWrapper
    /// </summary>
    /// <param name="childObjects">
    /// The collection that will be populated with referenced proxies
    /// </param>
    public override void GetChildSubObjects(List<IObject> childObjects) {
          // Null is rejected up front, before the internal walk.
          if(childObjects == null) throw new ArgumentNullException("childObjects");

        try {
        InternalGetChildSubObjects(childObjects);
        }
        catch(Exception exception) {
          Logger.DoLog("StaticTable.GetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, exception);
          throw;
        }
    }
    #endregion

    #region FindServerObject

    ///
    /// <summary>
    /// Finds a server side object (and sub/child objects).
    /// </summary>
    /// <param name="nServerObjectId">
    /// The object ID of a server side object
    /// </param>
    /// <returns>
    /// An object reference (or null if not found)
    /// </returns>
    public override IObject FindServerObject(int nServerObjectId) {
      IObject obj = null;
      if (Logger.IsDebugEnabled) {
        Logger.DoLog("Starting StaticTable[{1}]:FindServerObject({0})", nServerObjectId, OID);
      }

      try {
        obj = InternalFindServerObject(nServerObjectId);
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.FindServerObject(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
      finally {
        if (obj != null) {
          Logger.DoLog("StaticTable[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
        }
        else {
          Logger.DoLog("StaticTable[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
        }
      }
      return obj;
    }

    #endregion

    #region IsReferencedInHierarchy

    ///
    /// <summary>
    /// Looks for an object with the specific OID in this object and all subojects, -1 for success.
    /// </summary>
    /// <param name="nOid">
    /// The OID to look for
    /// </param>
    /// <returns>
    /// true (the OID was found within this object) / false (the OID was not found)
    /// </returns>
    public override bool IsReferencedInHierarchy(int nOid) {
      bool returnValue = false;
      if (Logger.IsDebugEnabled) {
        Logger.DoLog("Starting StaticTable[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
      }

      try {
              returnValue = InternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
      finally {
        Logger.DoLog("StaticTable[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
      }

      return returnValue;
    }
    #endregion

    #endregion

    #region IUndo Members

    /// <summary>
    /// Required by IUndo; used by service to perform undo on client
    /// </summary>
    /// <param name="operation">
    /// List of undo commands
    /// </param>
    void IUndo.Undo(UndoOperation operation) {
      // Getting UndoCommands from UndoOperation	    
      UndoProperty pstruct___ = operation[0];
      // Only the first undo command in the operation is read.
      PropertyId ePropertyToUndo___ = pstruct___.Id;
      object oldValue___ = pstruct___.Value;

      PropertyId eAsignPropertyToUndo___ = ePropertyToUndo___;

      // The custom hook may replace the old value. The result is written back into the same
      // UndoProperty, so the caller sees it.
      oldValue___ = OnCustomUndo(ePropertyToUndo___, oldValue___);


      pstruct___.Value = oldValue___;
    }

  
    #endregion

    #region Tree Search Methods

    #region InternalFindObject Method
    ///
    /// <summary>
    /// Method used by FindObject to search child objects
    /// </summary>
    /// <param name="nOid">
    /// The object to search for
    /// </param>
    /// <returns>
    /// An IObject interface to the search result
    /// </returns>
    public override IObject InternalFindObject(int nOid) {

      try {
        //Check for same object
        if (OID==nOid) {
          return this;
        }
        IObject result = null;
          result = OnInternalFindObject(nOid);
        return result;

      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.InternalFindObject(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }

    #endregion

    #region InternalFindObjectDeep Method
    ///
    /// <summary>
    /// Method used by FindObjectDeep to search child objects, used for deep searches.
    /// </summary>
    /// <param name="nOid">
    /// The object to search for
    /// </param>
    /// <returns>
    /// An IObject interface to the search result
    /// </returns>
    ///
    public override IObject InternalFindObjectDeep(int nOid) {
      try {
        IObject result = null;

        //Check for same object
        if (OID==nOid) {
          return this;
        }

        // Verify dependency
        if ((_fieldType == null) && (_fieldTypeId.IsLoaded)) {
          _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(this.SessionInstance, _fieldTypeId);
        }
        // Search order: this object, the type's subtree, the type itself, the override
        // collection's subtree, the collection itself, then the hook. The first match wins.
        if (_fieldType!=null) {
          result = _fieldType.InternalFindObjectDeep(nOid);
          if (result != null) {
            return result;
          }
          // Check for finding object search target 
          if (_fieldType.OID==nOid) {
            return _fieldType;
          }
        }

        if (_fieldFeederSetupRuleOverrides!=null) {
          result = _fieldFeederSetupRuleOverrides.InternalFindObjectDeep(nOid);
          if (result != null) {
            return result;
          }
          // Check for finding object search target 
          if (_fieldFeederSetupRuleOverrides.OID==nOid) {
            return _fieldFeederSetupRuleOverrides;
          }
        }

          result = OnInternalFindObjectDeep(nOid);
        return result;
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }
    #endregion

    #region InternalFindServerObject Method
    ///
    /// <summary>
    /// This method iterates through Contained Properties to find a Server Object that is related
    /// to the nServerObjectID {ServerObject.ServerObjectId} specified.
    /// </summary>
    /// <param name="nServerObjectId">
    /// The object ID of a server side object
    /// </param>
    /// <returns>
    /// An object reference (or null if not found)
    /// </returns>
    public override IObject InternalFindServerObject(int nServerObjectId) {
      try {
        IObject result = null;

        // Check Type (Oid)
        if ((_fieldTypeId.IsLoaded) && (_fieldTypeId.OID == nServerObjectId)) {
          // Verify dependency
          if (_fieldType == null) {
            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TableType>(this.SessionInstance, _fieldTypeId);
          }
          // _fieldType is assumed non-null here once the coupler matched.
          Logger.DoLog("FindServerObject({0}) found {1}." ,nServerObjectId,  _fieldType.ObjectType);
          return _fieldType;
        }

        if (_fieldFeederSetupRuleOverrides!=null) {
          result = _fieldFeederSetupRuleOverrides.InternalFindServerObject(nServerObjectId);
          if (result != null) {
            return result;
          }
        }

        result = OnInternalFindServerObject(nServerObjectId);
        return result;
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.InternalFindServerObject(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }
    #endregion

    #region InternalGetChildServerObjects Method
      ///
      /// <summary>
      /// Internal Method called by ServerObject.GetHierarchy  This should only be called by svr obj & should 
      /// not generate a new GetHierarchy call, instead it should return child server objects for the given
      /// object all the way down the hierarchy to the given hierarchy level.
      /// </summary>
      /// <param name="bOnlyIncludeLoaded">
      /// true to only include objects that have already been loaded, false to include non-loaded objects
      /// </param>
      /// <param name="nHierarchyLevel">
      /// Only go to this depth of hierarchy
      /// </param>
      /// <param name="dictServerObjects">
      /// A dictionary to enumerate through and add unique key to.
      /// </param>
      public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
      }
    #endregion

    #region InternalGetChildSubObjects Method
      ///
      /// <summary>
      /// Internal Method called by ProxyDotNetWrapper
      /// </summary>
      /// <param name="childObjects">
      /// The collection that will be populated with referenced proxies
      /// </param>
      public override void InternalGetChildSubObjects(List<IObject> childObjects) {
      }
    #endregion

    #region InternalIsReferencedInHierarchy Method
    ///
    /// <summary>
    /// Internal routine that searches datamembers for the OID
    /// </summary>
    /// <param name="nOid">
    /// The OID to look for
    /// </param>
    /// <returns>
    /// true (yes it has it), false (no it does not have it)
    /// </returns>
    public override bool InternalIsReferencedInHierarchy(int nOid) {
      try {
        // Check for same object
        if (OID==nOid) {
          return true;
        }

        // Verify dependency
        if (_fieldType!=null) {

          if (_fieldType.InternalIsReferencedInHierarchy(nOid)) {
            return true;
          }
          if (_fieldType.OID==nOid) {
            return true;
          }
        }

        if (_fieldFeederSetupRuleOverrides!=null) {

          if (_fieldFeederSetupRuleOverrides.InternalIsReferencedInHierarchy(nOid)) {
            return true;
          }
          if (_fieldFeederSetupRuleOverrides.OID==nOid) {
            return true;
          }
        }

        // If nothing here holds the OID, the answer comes from the override hook.
        return OnInternalIsReferencedInHierarchy(nOid);
      }
      catch (Exception exception) {
        Logger.DoLog("StaticTable.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, exception);
        throw;
      }
    }
    #endregion
    #endregion
  }
}
