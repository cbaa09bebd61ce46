/*
 * Creates and wires up a proxy for a station setup held by a remote service. Its constructors
 * either ask the service to create a setup over a channel, load one from a data contract or a
 * create notification, or build an empty one under a parent, and most then register it in the
 * parent's sub-object cache. Each service call runs in a retry loop that counts invalid service
 * exceptions, forces an alive check while the session marks the service dead, passes communication
 * and socket errors to ReliableChannelHelper and logs and rethrows anything else. Station-level
 * values are reached through the parent dictionary that keys this setup by its StationInLine.
 * Creation and writes run inside a TransactionScope that commits after the loop; the topology
 * setter then reloads the object and marks it for reload on rollback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
//
//This is an automatically generated class. Please do not make changes to this code as it might be overwritten in a future build.
//
  public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback
  {
    #region Initialization Methods

    /// <summary>
    /// This constructor only works when connecting to one SPI adapter. Please use StationSetup(Session session)
    /// if you are connecting to more than one adapter.
    /// </summary>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StationSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
    public StationSetup() : base()
    {
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting " + "StationSetup()" + "");
      }
      // The counter is passed by reference into the helper calls so they can advance it. The loop
      // ends on break after a successful load, or once the counter reaches the session's
      // MaxNumberOfRetryAttempts.
      int countInvalidServiceExceptions = 0;
      while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          // While the session marks the service dead and is not initializing, an alive check is
          // forced instead of a call. The continue re-tests the loop condition, so only the
          // counter bounds how often this repeats.
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance,
              ref countInvalidServiceExceptions);
            continue;
          }
 
          // Asks the service to create a setup with no initial data and loads the returned
          // contract into this proxy. The service is marked alive only after both steps succeed.
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException communicationException)
        {
          // A communication error does not leave the loop; it goes to the helper with the shared
          // counter, and the next pass retries or stops at the limit.
          ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
            communicationException, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
            socketException, SessionInstance);
        }
        catch (Exception ex)
        {
          // Any exception other than a communication or socket error ends the retries at once; it
          // is logged with this constructor's name and rethrown unchanged.
          Logger.DoLog("" + "StationSetup" + "(): Got exception!", Logger.LogLevel.ERROR, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Constructor with session as parameter, using session==null will create object in InitSessionInstance
    /// </summary>
    /// <param name="session">session instance (if null assume InitSesionInstance)</param>
    public StationSetup(Session session) : base(session)
    {
      // Runs the same retry sequence as the parameterless constructor; the only differences are
      // the session handed to the base constructor and the constructor name in the error log.
      if (Logger.IsDebugEnabled)
      {
        Logger.DoLog("Starting " + "StationSetup()" + "");
      }
      int countInvalidServiceExceptions = 0;
      while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
      {
        try
        {
          // A dead service skips the call and forces an alive check, unless the session is still
          // initializing.
          if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
          {
            ReliableChannelHelper.ForceCheckAlive(SessionInstance,
              ref countInvalidServiceExceptions);
            continue;
          }
 
          // Creates the setup on the service, loads the returned contract, and marks the service
          // alive only after both succeed.
          LoadData(GetChannel().Create());
          SessionInstance.IsServiceAlive = true;
          break;
        }
        catch (CommunicationException communicationException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
            communicationException, SessionInstance);
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
          ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
            socketException, SessionInstance);
        }
        catch (Exception ex)
        {
          Logger.DoLog("" + "StationSetup" + "(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Creates the object from its data contract below the given parent
    /// </summary>
    /// <param name="data">data contract of the object</param>
    /// <param name="parent">parent object</param>
    /// <param name="session">session instance</param>
    internal StationSetup(SiplacePro.Contracts.Data.Business.Objects.StationSetup data, IObject parent, Session session) : base(session)
    {
      // The parent is set and the data loaded before AddToServerObjectSubObjectCache receives the
      // parent, so the cache entry is made for a filled object.
      SetParent(parent, true);
      LoadData(data);
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates the object from its data contract below the given parent for the given association
    /// </summary>
    /// <param name="data">data contract of the object</param>
    /// <param name="parent">parent object</param>
    /// <param name="aid">association id</param>
    /// <param name="session">session instance</param>
    internal StationSetup(SiplacePro.Contracts.Data.Business.Objects.StationSetup data, IObject parent, AssociationId aid, Session session) : base(session)
    {
      // Unlike the constructor above, SetParent receives false here, and the association id is
      // kept in _aid after the data is loaded.
      SetParent(parent, false);
      LoadData(data);
      _aid = aid;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates the object from a create notification of the server
    /// </summary>
    /// <param name="parent">parent object</param>
    /// <param name="notificationCreate">create notification</param>
    /// <param name="session">session instance</param>
    internal StationSetup(IObject parent, SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
    {
      // The object type is set explicitly because no data contract passes through LoadData on this
      // path; an embedded update notification is applied only when present.
      SetParent(parent, false);
      UpdateObjectType(ObjectType.StationSetup);
      if (notificationCreate.NotificationUpdate != null)
      {
        ProcessUpdateNotification(notificationCreate.NotificationUpdate);
      }
      // The station location dictionary maps Location keys to StationLocation values for this
      // owner and its association id, with a flags list holding one true entry. Its Adding,
      // Removing and Clearing events are hooked to this class's handlers.
      List<bool> stationLocationsFlags = new List<bool>();
      stationLocationsFlags.Add(true);
      _fieldStationLocations = new DictionaryProxy<Location, StationLocation>(SessionInstance, this, AssociationId.StationSetup_m_spStationLocations, false, stationLocationsFlags);
      _fieldStationLocations.DictionaryAdding += OnStationLocationsAdding;
      _fieldStationLocations.DictionaryRemoving += OnStationLocationsRemoving;
      _fieldStationLocations.DictionaryClearing += OnStationLocationsClearing;
      // Placing areas follow the same pattern, mapping PlacingArea keys to SPIPlacingArea values
      // under their own association id.
      List<bool> placingAreasFlags = new List<bool>();
      placingAreasFlags.Add(true);
      _fieldPlacingAreas = new DictionaryProxy<PlacingArea, SPIPlacingArea>(SessionInstance, this, AssociationId.StationSetup_m_spPlacingAreas, false, placingAreasFlags);
      _fieldPlacingAreas.DictionaryAdding += OnPlacingAreasAdding;
      _fieldPlacingAreas.DictionaryRemoving += OnPlacingAreasRemoving;
      _fieldPlacingAreas.DictionaryClearing += OnPlacingAreasClearing;
      // IsLoaded is set to true without any service call; the object's state comes only from the
      // notification and the two new dictionaries.
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Creates an empty object below the given parent for the given association
    /// </summary>
    /// <param name="parent">parent object</param>
    /// <param name="aid">association id</param>
    /// <param name="session">session instance</param>
    internal StationSetup(IObject parent, AssociationId aid, Session session) : base(session)
    {
      // Builds an empty setup with no service call and no data load. The same two dictionary
      // proxies as the notification constructor are created and hooked, the association id is
      // stored, and the object is marked loaded before cache registration.
      SetParent(parent, false);
      UpdateObjectType(ObjectType.StationSetup);
      List<bool> stationLocationsFlags = new List<bool>();
      stationLocationsFlags.Add(true);
      _fieldStationLocations = new DictionaryProxy<Location, StationLocation>(SessionInstance, this, AssociationId.StationSetup_m_spStationLocations, false, stationLocationsFlags);
      _fieldStationLocations.DictionaryAdding += OnStationLocationsAdding;
      _fieldStationLocations.DictionaryRemoving += OnStationLocationsRemoving;
      _fieldStationLocations.DictionaryClearing += OnStationLocationsClearing;
      List<bool> placingAreasFlags = new List<bool>();
      placingAreasFlags.Add(true);
      _fieldPlacingAreas = new DictionaryProxy<PlacingArea, SPIPlacingArea>(SessionInstance, this, AssociationId.StationSetup_m_spPlacingAreas, false, placingAreasFlags);
      _fieldPlacingAreas.DictionaryAdding += OnPlacingAreasAdding;
      _fieldPlacingAreas.DictionaryRemoving += OnPlacingAreasRemoving;
      _fieldPlacingAreas.DictionaryClearing += OnPlacingAreasClearing;
      _aid = aid;
      IsLoaded = true;
      AddToServerObjectSubObjectCache(parent);
    }

    /// <summary>
    /// Loads the data if the given data contract is a station setup
    /// </summary>
    /// <param name="data">data contract</param>
    internal override void LoadDataFromBase(SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
      // The 'as' cast yields null for null input and for any other contract type, and such data is
      // then ignored without an error.
      SiplacePro.Contracts.Data.Business.Objects.StationSetup stationSetupData = data as SiplacePro.Contracts.Data.Business.Objects.StationSetup;
      if (stationSetupData != null)
      {
        LoadData(stationSetupData);
      }
    }

    /// <summary>
    /// Restores session, cache entry and parents after deserialization
    /// </summary>
    /// <param name="sender">not used</param>
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // The session comes from the static Session.InitializingSessionForDeserialization rather
      // than from the serialized data.
      SetSessionInstance(Session.InitializingSessionForDeserialization);
      // Only resource objects are added, keyed by OID, to the static non-server part of the
      // session cache; with no session nothing is registered.
      if (_session != null && IsResourceObject)
      {
        _session.ObjectCache.AddStaticNonServer(OID, this);
      }
      // Parent links are restored last, after the session and any cache entry are in place.
      SetParentsAfterDeserialization();
    }

    #endregion

    #region Static Constructors which is called when object is newly created

    //
    //This is an automatically generated method. Please do not make changes to this method as it might be overwritten in a future build.
    //
    /// <summary>
    /// This constructor will be called when the object is created, via the client code
    /// </summary>
    /// <param name="objVisionSystem">VisionSystem objVisionSystem</param>
    /// <param name="objPCBCamera">CameraType objPCBCamera</param>
    /// <param name="bEndOfCluster">bool? bEndOfCluster</param>
    /// <param name="objBarcodeSystem">Scanner objBarcodeSystem</param>
    /// <param name="bWhisperDownTheMachine">bool? bWhisperDownTheMachine</param>
    /// <param name="bSlowConveyorMode">bool? bSlowConveyorMode</param>
    /// <param name="bOmitStation">bool? bOmitStation</param>
    /// <param name="bHeavyBoardConveyorMode">bool? bHeavyBoardConveyorMode</param>
    /// <param name="strSoftwareVersion">string strSoftwareVersion</param>
    /// <param name="objArbitrarySetupMode">ArbitrarySetupMode? objArbitrarySetupMode</param>
    /// <param name="bIsSupportPinModuleActive">bool? bIsSupportPinModuleActive</param>
    /// <param name="objStationTopologyConfiguration">StationTopologyConfiguration? objStationTopologyConfiguration</param>
    /// <param name="session">session instance (if null assume InitSesionInstance)</param>
    public StationSetup(
      VisionSystem objVisionSystem
      ,CameraType objPCBCamera
      ,bool? bEndOfCluster
      ,Scanner objBarcodeSystem
      ,bool? bWhisperDownTheMachine
      ,bool? bSlowConveyorMode
      ,bool? bOmitStation
      ,bool? bHeavyBoardConveyorMode
      ,string strSoftwareVersion
      ,ArbitrarySetupMode? objArbitrarySetupMode
      ,bool? bIsSupportPinModuleActive
      ,StationTopologyConfiguration? objStationTopologyConfiguration
      ,Session session)
    : base(session)
    { 
       if (Logger.IsDebugEnabled)
       {
          Logger.DoLog("Starting StationSetup(objVisionSystem==null?0:objVisionSystem.OID," +
            "objPCBCamera==null?0:objPCBCamera.OID," +
            "bEndOfCluster," +
            "objBarcodeSystem==null?0:objBarcodeSystem.OID," +
            "bWhisperDownTheMachine," +
            "bSlowConveyorMode," +
            "bOmitStation," +
            "bHeavyBoardConveyorMode," +
            "strSoftwareVersion," +
            "(DataContractBizTypes.ArbitrarySetupMode)(int)objArbitrarySetupMode," +
            "bIsSupportPinModuleActive," +
            "(DataContractBizTypes.StationTopologyConfiguration)(int)objStationTopologyConfiguration)");
       }
       // The creation call runs inside a TransactionScope on the session. An exception rethrown
       // from the loop leaves the using block before Commit is reached.
       using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
       {
          int countInvalidServiceExceptions = 0;
          while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              // Unlike the other service calls in this class, this check ignores IsInitializing,
              // so a dead service forces an alive check even while the session initializes.
              if (!SessionInstance.IsServiceAlive)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance,
                  ref countInvalidServiceExceptions);
                continue;
              }
              // A new data contract is filled only from the arguments that are not null; each null
              // argument leaves that contract field as constructed. Object arguments are sent by
              // OID only: the vision system as a new contract object carrying just its OID, the
              // camera and scanner as bare OIDs.
              SiplacePro.Contracts.Data.Business.Objects.StationSetup data = new SiplacePro.Contracts.Data.Business.Objects.StationSetup();
              if (objVisionSystem != null)
              {
                data.VisionSystem = new SiplacePro.Contracts.Data.Business.Objects.VisionSystem();
                data.VisionSystem.OID = objVisionSystem.OID;
              }
              if (objPCBCamera != null)
              {
                data.PCBCamera = objPCBCamera.OID;
              }
              if (bEndOfCluster!= null)
              {
                data.EndOfCluster = bEndOfCluster.Value;
              }
              if (objBarcodeSystem != null)
              {
                data.BarcodeSystem = objBarcodeSystem.OID;
              }
              if (bWhisperDownTheMachine!= null)
              {
                data.WhisperDownTheMachine = bWhisperDownTheMachine.Value;
              }
              if (bSlowConveyorMode!= null)
              {
                data.SlowConveyorMode = bSlowConveyorMode.Value;
              }
              if (bOmitStation!= null)
              {
                data.OmitStation = bOmitStation.Value;
              }
              if (bHeavyBoardConveyorMode!= null)
              {
                data.HeavyBoardConveyorMode = bHeavyBoardConveyorMode.Value;
              }
              // A null software version leaves the contract field untouched, while an empty string
              // is still sent.
              if(strSoftwareVersion != null)
              {
                data.SoftwareVersion = strSoftwareVersion;
              }
              // Nullable enums are sent through the *_Int fields as their underlying integer
              // value, not by name.
              if (objArbitrarySetupMode != null)
              {
                data.ArbitrarySetupMode_Int = (int)objArbitrarySetupMode;
              }
              if (bIsSupportPinModuleActive!= null)
              {
                data.IsSupportPinModuleActive = bIsSupportPinModuleActive.Value;
              }
              if (objStationTopologyConfiguration != null)
              {
                data.StationTopologyConfiguration_Int = (int)objStationTopologyConfiguration;
              }

              // The service creates the setup from the partial contract and returns its data,
              // which is loaded here before the loop is left.
              LoadData(GetChannel().CreateWithInitialData(data));
              break;
            }
            catch (CommunicationException communicationException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                communicationException, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                socketException, SessionInstance);
            }
            catch (Exception ex)
            {
                Logger.DoLog("" + "StationSetup(" + "ProxyBiz.VisionSystem objVisionSystem" + "," +
                "ProxyBiz.CameraType objPCBCamera" + "," +
                "bool? bEndOfCluster" + "," +
                "ProxyBiz.Scanner objBarcodeSystem" + "," +
                "bool? bWhisperDownTheMachine" + "," +
                "bool? bSlowConveyorMode" + "," +
                "bool? bOmitStation" + "," +
                "bool? bHeavyBoardConveyorMode" + "," +
                "string strSoftwareVersion" + "," +
                "ProxyBizTypes.ArbitrarySetupMode? objArbitrarySetupMode" + "," +
                "bool? bIsSupportPinModuleActive" + "," +
                "ProxyBizTypes.StationTopologyConfiguration? objStationTopologyConfiguration" +
                ", ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
                 throw;
            }
          }
          // Commit is reached whenever the loop ends without an exception, after success or once
          // the retry counter reaches its limit.
          transactionScope.Commit();
        }
     }

    #endregion

    #region Static Get Methods for One To One Relations
     /// <summary>
    /// Gets either StationInLine object for Station.StationInLine ,if not exists returns null
    /// </summary>
    private StationInLine StationInLine
    {
      get
      {

          // With no parent the setup has no StationInLine. Otherwise the parent is cast to the
          // dictionary that maps StationInLine keys to setups, and KeyFromValue returns the key
          // whose value is this setup.
          if(Parent != null) 
          {
            DictionaryProxy<StationInLine, StationSetup> objectDic = (DictionaryProxy<StationInLine, StationSetup>)Parent;
            return objectDic.KeyFromValue(this);
          }
          return null;
      }
    }

    #endregion


    #region Properties

        /// <summary>
    /// Gets the Station for this object, if it does not exist returns null
    /// </summary>
    public Station Station
    {
      get 
      { 
        // Each read of StationInLine repeats the dictionary lookup, so it runs twice here when a
        // station exists.
        if (this.StationInLine != null)
        {
          return this.StationInLine.Station;
        }
        return null; 
      }
    }

    /// <summary>
    /// Gets or sets the StationTopologyConfiguration
    ///</summary>
    [DefaultValue(StationTopologyConfiguration.Standard)]
    [Model(true)]
    [Lookup("StationTopologyConfigurations")]
    [Documentation(@"The attribute contains the selected station topology configuration for this setup.")]
    public StationTopologyConfiguration StationTopologyConfiguration
    {
      get
      {
        return _fieldStationTopologyConfiguration;
      }
      set
      {
        // Check whether value really is different
        if (_fieldStationTopologyConfiguration.Equals(value))
        {
          // An unchanged value makes no service call, opens no transaction and triggers no reload.
          return;
        }

        // The write, the retry loop, the commit and the reload all sit inside one TransactionScope
        // on the session.
        using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
        {
          int countInvalidServiceExceptions = 0;
          while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
          {
            try
            {
              if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
              {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref countInvalidServiceExceptions);
                continue;
              }
              // Sends the enum as its integer value together with OID, ParentId and
              // ServerObjectId, the same three ids the other channel calls in this class pass.
              GetChannel().set_StationTopologyConfiguration_Int(OID, ParentId, ServerObjectId, (int)value);
              //only set value if the change was written to DB (with (correct/valid) service and session present
              _fieldStationTopologyConfiguration = value;
              SessionInstance.IsServiceAlive = true;
              break;
            }
            catch (CommunicationException communicationException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                communicationException, SessionInstance);
            }
            catch (System.Net.Sockets.SocketException socketException)
            {
              ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                socketException, SessionInstance);
            }
            catch (Exception ex)
            {
              // Any error other than a communication or socket error is logged and rethrown,
              // leaving both the field and the transaction uncommitted.
              Logger.DoLog("" + "StationSetup" + ":" + "ProxyBizTypes.StationTopologyConfiguration StationTopologyConfiguration" + ": Got exception!", Logger.LogLevel.ERROR, ex);
              throw;
            }
          }
          // After commit the object is reloaded from the service, and the session is told to
          // reload it again if the transaction is rolled back, so the local state follows the
          // outcome.
          transactionScope.Commit();
          Reload();
          SessionInstance.RequiresReloadOnRollback(this);
         }
        }
    }

    /// <summary>
    /// Gets a static string Array of the Vision System Type Names for this Station Setup
    /// </summary>
    [Model(false)]
    [Documentation(@"Returns a static string Array of the Vision System Type Names for this Station Setup")]
    public ArrayList VisionSystemTypeNameList
    {
      get
      {
        // The result stays null unless the service call succeeds, so if the loop ends at the retry
        // limit the property returns null.
        object returnObject = null;

        int countInvalidServiceExceptions = 0;
        while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
        {
          try
          {
            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
             {
              ReliableChannelHelper.ForceCheckAlive(SessionInstance,
                ref countInvalidServiceExceptions);
              continue;
             }
    
            // The service returns the list as an object; it is cast to ArrayList only on return.
            returnObject = GetChannel().get_VisionSystemTypeNameList(OID, ParentId, ServerObjectId) ;
            SessionInstance.IsServiceAlive = true;
            break;
          }
          catch (CommunicationException communicationException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
              communicationException, SessionInstance);
          }
          catch (System.Net.Sockets.SocketException socketException)
          {
            ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
              socketException, SessionInstance);
          }
          catch (Exception ex)
          {
            Logger.DoLog("" + "StationSetup" + ":" + "System.Collections.ArrayList VisionSystemTypeNameList" + ": Got exception!", Logger.LogLevel.ERROR, ex);
            throw;
          }
        }
        return (ArrayList)returnObject;
      }
    }

    /// <summary>
    /// Gets the Vision System Type Name for this Station Setup; setting it has no effect
    /// </summary>
    [Model(false)]
    public string VisionSystemTypeName
    {
      get
      {
        // The name requires both a station and its static vision system. Without either, an empty
        // string is returned, never null.
        if ((Station != null) && (Station.StaticVisionSystem != null))
        {
          return Station.StaticVisionSystem.Type.FullPath;
        }
        return string.Empty;
      }
      // Any value assigned is dropped; the name is derived from the station only.
      set
      {
      }
    }

    /// <summary>
    /// Gets or sets the Vision Hardware configuration of the Station, returns an empty string if there is no Station
    /// </summary>
    [Model(false)]
    [Documentation(@"Get the Vision Hardware configuration")]
    public string VisionHardwareConfiguration
    {
      get
      {
        // Both directions go through Station, which repeats the parent lookup on each read.
        if (this.Station != null)
        {
          return this.Station.VisionHardwareConfiguration;
        }
        return string.Empty;
      }
      set
      {
        // Without a station the setter drops the value and nothing is stored on this object.
        if (this.Station != null)
        {
          this.Station.VisionHardwareConfiguration = value;
        }
      }
    }

    /// <summary>
    /// Gets the StationTopologyConfigurations of this object, if there is none returns empty array
    /// </summary>
    public StationTopologyConfiguration[] StationTopologyConfigurations
    {
      get 
      { 
        if (this.Station != null)
        {
          return this.Station.StationTopologyConfigurations;
        }
        // A new zero-length array is returned on each call without a station, so callers can
        // enumerate the result without a null check.
        return new StationTopologyConfiguration[0]; 
      }
    }

    /// <summary>
    /// Searches for a Location with the LocationType of the locationType variable
    /// </summary>
    /// <param name="locationType">Location Type</param>
    /// <returns>Returns the location or if nothing is found null</returns>
    public Location GetLocation(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location locationType)
    {
      // Linear scan of the StationLocations keys; the first location whose LocationType matches is
      // returned, so with duplicate types later ones are never found.
      foreach (Location loc in this.StationLocations.Keys)
      {
        if (locationType == loc.LocationType)
        {
          return loc;
        }
      }
      return null;
    }

    /// <summary>
    /// Searches for a Location with the MCLocationID of the nMCLocationId variable
    /// </summary>
    /// <param name="nMCLocationId">MC Location Id</param>
    /// <returns>Returns the location or if nothing is found null</returns>
    public Location GetLocation(int nMCLocationId)
    {
      // Same scan as the overload above, matching on MCLocationID. For example, with two locations
      // both numbered 3, the first one enumerated is returned.
      foreach (Location loc in this.StationLocations.Keys)
      {
        if (nMCLocationId == loc.MCLocationID)
        {
          return loc;
        }
      }
      return null;
    }

        #endregion

    #region BusinessRules

    private bool OnIsPCBAtReverseStopper_IntBusinessRuleCheck(bool proxyReturn, int nTargetPlacingArea, int nStopperPositionIndex, ConveyorLaneType conveyorLaneType)
    { 
      // Reloads business-rule state and passes the service's answer through unchanged; the placing
      // area, stopper index and lane type arguments are not read.
      BusinessRuleReload();
      return proxyReturn;
    }

    /// <summary>
    /// Leaves dMin and dMax exactly as the caller passed them.
    /// </summary>
    private void OnGetNonLBOStopperRangeBusinessRuleCheck(int nbPa, ref double dMin, ref double dMax)
    { 
    }

    #endregion

    #region Obsolete methods

    /// <summary>
    /// Returns the static placement range limits for the given placing area.
    /// </summary>
    /// <param name="objSPIPlacingArea">Placing Area</param>
    /// <returns>Static Placement Range Limit</returns>
    [Obsolete("StationSetup.GetStaticPlacementRangeLimit() method was removed in OIB 3.2 (SIPLACE Pro 11.1.0.20)")]
    public StaticPlacementRangeLimit GetStaticPlacementRangeLimit(SPIPlacingArea objSPIPlacingArea)
    {
       try
       {
          // A null placing area is sent to the service as a null OID rather than rejected here.
          int? _objSPIPlacingAreaOID = (objSPIPlacingArea==null?null:new int?(objSPIPlacingArea.OID));

          StaticPlacementRangeLimit proxyReturn = null;
          SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit dataReturn = null;
          using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
          {
            int countInvalidServiceExceptions = 0;
            // This retry loop catches only communication and socket errors; any other exception
            // leaves through the outer catch, which logs and rethrows it.
            while (countInvalidServiceExceptions < SessionInstance.MaxNumberOfRetryAttempts)
            {
              try
              {
                if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                {
                  ReliableChannelHelper.ForceCheckAlive(SessionInstance,
                    ref countInvalidServiceExceptions);
                  continue;
                }
                dataReturn = GetChannel().GetStaticPlacementRangeLimit(OID, ParentId, ServerObjectId, _objSPIPlacingAreaOID);
                SessionInstance.IsServiceAlive = true;
                break;
              }
              catch (CommunicationException communicationException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                  communicationException, SessionInstance);
              }
              catch (System.Net.Sockets.SocketException socketException)
              {
                ReliableChannelHelper.HandleCommunicationError(ref countInvalidServiceExceptions,
                  socketException, SessionInstance);
              }
            }
            // If the loop ended at the retry limit, dataReturn is still null, no proxy is built,
            // and the method commits and returns null.
            if (dataReturn != null)
            {
              // The returned contract is turned into a proxy through GetOrCreateStaticNonserver
              // with the session, the contract and this setup.
              proxyReturn = ObjectInstanceHelper.GetOrCreateStaticNonserver<SiplacePro.Contracts.Data.Business.Objects.StaticPlacementRangeLimit, StaticPlacementRangeLimit>(SessionInstance, dataReturn, this);
            }
            transactionScope.Commit();
          }
          return proxyReturn;
       }
       catch (Exception ex)
       {
          // Logs any failure from the whole method under its name and rethrows it, so the caller
          // sees the original exception.
          Logger.DoLog("" + "StationSetup" + ":" + "GetStaticPlacementRangeLimit" + "(): Got exception!", Logger.LogLevel.ERROR, ex);
          throw;
       }
    }


    #endregion
  }
}
