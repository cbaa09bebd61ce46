/*
 * Keeps a station setup proxy in step with the server. The VisionSystem and PCBCamera setters send
 * each change through GetChannel() inside a TransactionScope, retrying on communication errors,
 * and record the previous value with RollbackManager. LoadData copies a contract data object into
 * the fields under LockObject, reconciles the StationLocations and PlacingAreas dictionaries, and
 * rebuilds or reuses child objects. Reload fetches fresh data over the channel and passes it to
 * LoadData. All of these paths share SessionInstance state: IsServiceAlive,
 * MaxNumberOfRetryAttempts, MapOids and ObjectCache.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System.Runtime.Serialization;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region (using...)
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    
    
    using System.Runtime.CompilerServices;
    #endregion
    /// <summary>
    /// 	<para>Link persisted setup change data, and station and production configurations.</para>
    /// </summary>
    public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback
    {
        #region (properties)
        /// <summary>
        /// 	<para>Class VisionSystem to hold information about the station vision system.</para>
        /// <para>Station configuration does contain a collection of station related vision elements. There is no specific structure yet, just an unordered collection of various elements.</para>
        /// </summary>
        [Documentation("Reference to the vision object associated to this station location")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public VisionSystem VisionSystem
        {
            get
            {
                return _fieldVisionSystem;
            }
            set
            {
                // Returns early only when the current vision system equals the new value. When
                // both are null, the code still goes on and sends null to the server.
                if (_fieldVisionSystem != null && _fieldVisionSystem.Equals(value))
                {
                    return;
                }
                ValidateObjectSessionInstances(value);

                // The transaction is committed only after the retry loop ends. An exception
                // rethrown from the loop leaves the using block without Commit, so the scope is
                // disposed uncommitted.
                using (var transaction = new TransactionScope(SessionInstance)) {
                 int _retryCount = 0;
                 // The loop ends by break after a successful call, by a rethrow, or when the
                 // counter reaches MaxNumberOfRetryAttempts. The helper calls below take the
                 // counter by reference and are the only code that changes it.
                 while (_retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                 {
                  try
                  {
                   // If the session is marked dead and is not initializing, this pass only runs
                   // the alive check and makes no server call. The next pass retries the setter.
                   if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                   {
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retryCount);
                   }
                   else
                   {
                    // Uses reference inequality here, unlike the Equals check above. The old child
                    // is detached from the sub-object cache and from this parent before it is
                    // replaced.
                    if (_fieldVisionSystem != null && _fieldVisionSystem!=value)
                        _fieldVisionSystem.RemoveFromSubObjectCacheAndSetParentNull();

                    if (value != null)
                    {
                        // The server call comes first. If it throws, the field and the rollback
                        // record stay as they were, and the catch blocks decide whether to retry.
                        GetChannel().set_VisionSystem(OID, ParentId, ServerObjectId, value.OID);
                        // Must run before the field is overwritten, because RollbackManager
                        // receives the old vision system to restore.
                        RollbackManager.Set(_fieldVisionSystem, PropertyId.StationSetup_VisionSystem, this);
                        _fieldVisionSystem = value;
                        // The new child is linked back to this setup and registered in the
                        // sub-object cache, which mirrors the detach done for the old child.
                        _fieldVisionSystem.SetParent(this, false);
                        _fieldVisionSystem.AddToServerObjectSubObjectCache(this);
                    }
                    else
                    {
                        GetChannel().set_VisionSystem(OID, ParentId, ServerObjectId, null);
                        RollbackManager.Set(_fieldVisionSystem, PropertyId.StationSetup_VisionSystem, this);
                        _fieldVisionSystem = null;
                    }
                    // A successful call marks the service alive again, and break stops further
                    // retries.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                   }
                  catch (CommunicationException ex)
                  {
                    // Communication faults go to the helper, which gets the retry counter, and the
                    // loop tries again.
                    ReliableChannelHelper.HandleCommunicationError(ref _retryCount, ex, SessionInstance);
                  }
                  catch (System.Net.Sockets.SocketException soex)
                  {
                    ReliableChannelHelper.HandleCommunicationError(ref _retryCount, soex, SessionInstance);
                  }
                  catch (Exception ex)
                  {
                    // Any other exception is logged and rethrown without a retry.
                    Logger.DoLog("StationSetup:ProxyBiz.VisionSystem VisionSystem: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                  }
                 }
                 transaction.Commit();
                }
            }
        }

    /// <summary>
    /// 	<para>Reference to the collection of Stationlocations</para>
    /// </summary>
    [Documentation("Reference to the collection of station locations")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Model(true)]
    [Architecture.Attributes.CollectionType("Location", Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject)]
    [Architecture.Attributes.CollectionType("StationLocation", Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
    [PropertyStereoType(PropertyType.Collection)]
    public DictionaryProxy<Location, StationLocation> StationLocations => _fieldStationLocations;

    /// <summary>
    /// 	<para>Class PCBCamera to hold informations for a camera object</para>
    /// </summary>
    [Documentation("Coupler containing the current (live) CameraType object")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    [DefaultValue(null)]
    [Model(true)]
    [PropertyStereoType(PropertyType.Coupler)]
    public CameraType PCBCamera
    {
        get
        {
            try
            {
             // Resolves the camera lazily from the coupler id. When no id is loaded the getter
             // returns null. A resolved camera is cached until LoadData or the setter resets the
             // field.
             if (_fieldPCBCamera == null)
             {
              if (_fieldPCBCameraId.IsLoaded)
              {
               _fieldPCBCamera = ObjectInstanceHelper.GetOrCreateServerFromCoupler<CameraType>(SessionInstance, _fieldPCBCameraId);
              }
             }
             return _fieldPCBCamera;
            }
            catch (Exception ex)
            {
             // Lookup failures are logged with the property name and then passed on to the caller.
             Logger.DoLog("StationSetup:ProxyBiz.CameraType PCBCamera: Got exception!", Logger.LogLevel.Error, ex);
             throw;
            }
        }
        set
        {
            // Skips the server call when the value is unchanged, or when nothing is referenced and
            // null is requested, since then there is nothing to clear.
            if ((_fieldPCBCamera != null && _fieldPCBCamera.Equals(value)) || (!_fieldPCBCameraId.IsLoaded && value == null))
            {
                return;
            }
            ValidateObjectSessionInstances(value);

            using (var transaction = new TransactionScope(SessionInstance)) {
             int _retryCount = 0;
             while (_retryCount < SessionInstance.MaxNumberOfRetryAttempts)
             {
              try
              {
               // Same alive-check and retry pattern as the VisionSystem setter above.
               if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
               {
                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _retryCount);
               }
               else
               {
                if (value != null)
                {
                    // Setting a camera goes through set_PCBCameraRef, while clearing below uses
                    // set_PCBCamera with null.
                    GetChannel().set_PCBCameraRef(OID, ParentId, ServerObjectId, value.OID);
                    // Reading the property here runs the getter, which resolves the current camera
                    // from the still-unchanged id. Example: with id 7 loaded but never read, the
                    // field goes from null to camera 7, so the rollback records camera 7 rather
                    // than null.
                    _fieldPCBCamera = PCBCamera;
                    // The coupler id is changed only after the old camera was resolved. Swapping
                    // these two lines would make the rollback record the new camera.
                    _fieldPCBCameraId.SetOID(value.OID, SessionInstance);
                    // Rollback gets the previous camera before the field is set to the new value.
                    RollbackManager.Set(_fieldPCBCamera, PropertyId.StationSetup_PCBCameraRef, this);
                    _fieldPCBCamera = value;
                }
                else
                {
                    GetChannel().set_PCBCamera(OID, ParentId, ServerObjectId, null);
                    _fieldPCBCamera = PCBCamera;
                    // OID 0 clears the coupler id, so later getter calls return null without a
                    // lookup.
                    _fieldPCBCameraId.SetOID(0, SessionInstance);
                    RollbackManager.Set(_fieldPCBCamera, PropertyId.StationSetup_PCBCameraRef, this);
                    _fieldPCBCamera = null;
                }
                SessionInstance.IsServiceAlive = true;
                break;
                }
               }
              catch (CommunicationException ex)
              {
                ReliableChannelHelper.HandleCommunicationError(ref _retryCount, ex, SessionInstance);
              }
              catch (System.Net.Sockets.SocketException soex)
              {
                ReliableChannelHelper.HandleCommunicationError(ref _retryCount, soex, SessionInstance);
              }
              catch (Exception ex)
              {
                Logger.DoLog("StationSetup:ProxyBiz.CameraType PCBCamera: Got exception!", Logger.LogLevel.Error, ex);
                throw;
              }
             }
             transaction.Commit();
            }
        }
    }
    #endregion
    #region (Load, Reload)
    /// <summary>
    /// Fills this proxy from a contract data object while holding LockObject. Reload and other
    /// loaders call it. Scalars are copied, collections are reconciled and children are reused or
    /// created. IsLoaded is set true only at the end.
    /// </summary>
    internal void LoadData(Contracts.Data.Business.Objects.StationSetup data)
    {
        lock (LockObject)
        {
         // A resource object that is already loaded is never refreshed, so later calls, including
         // those from Reload, return here without changes.
         if (IsLoaded && IsResourceObject) return;

         Logger.DoLog("Loading StationSetup with OID: {0}", data.OID);

         // IsLoaded stays false for the whole load. If a step throws, it stays false.
         IsLoaded = false;

         // A negative OID is replaced by its entry in MapOids when one exists. Example: -5 mapped
         // to 1200 loads as 1200. An unmapped negative OID is kept as it is.
         if (data.OID < 0)
         {
          if (SessionInstance.MapOids.ContainsKey(data.OID))
          {
           data.OID = SessionInstance.MapOids[data.OID];
          }
         }

         SetOid(data.OID);
         _fieldEndOfCluster = data.EndOfCluster;
         _fieldWhisperDownTheMachine = data.WhisperDownTheMachine;
         _fieldSlowConveyorMode = data.SlowConveyorMode;
         _fieldOmitStation = data.OmitStation;
         _fieldHeavyBoardConveyorMode = data.HeavyBoardConveyorMode;
         _fieldSoftwareVersion = data.SoftwareVersion;
         // Integer-to-enum casts do no range check, so a number with no named member is stored
         // unchanged.
         _fieldArbitrarySetupMode = (ArbitrarySetupMode)data.ArbitrarySetupMode_Int;
         _fieldIsSupportPinModuleActive = data.IsSupportPinModuleActive;
         _fieldPlacementDistributionMode = (ComponentPlacementDistributionMode)data.PlacementDistributionMode_Int;
         _fieldPrePickMode = (StationPrePickMode)data.PrePickMode_Int;
         _fieldActivatePeriodicFiducialMeasurement = data.ActivatePeriodicFiducialMeasurement;
         _fieldStationTopologyConfiguration = (StationTopologyConfiguration)data.StationTopologyConfiguration_Int;

         // This setup is registered in the object cache before base loading and before any
         // children are built.
         SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
         base.LoadData(data);

         #region (_fieldStationLocations)
         // The proxy is built on the first load only. Later loads reconcile the existing
         // dictionary, so references held by callers stay valid.
         if (_fieldStationLocations == null)
         {
          var internalList = new List<bool>();
          internalList.Add(true);
          // Resource objects get a proxy without an association id or change handlers. Other
          // objects get handlers that reject direct modification.
          if (IsResourceObject)
          {
           _fieldStationLocations = new DictionaryProxy<Location, StationLocation>(SessionInstance, this, false, internalList);
          }
          else
          {
           _fieldStationLocations = new DictionaryProxy<Location, StationLocation>(SessionInstance, this, AssociationId.StationSetup_m_spStationLocations, false, internalList);
           _fieldStationLocations.DictionaryAdding += new DictionaryChangeEvent(OnStationLocationsAdding);
           _fieldStationLocations.DictionaryRemoving += new DictionaryChangeEvent(OnStationLocationsRemoving);
           _fieldStationLocations.DictionaryClearing += new DictionaryChangeEvent(OnStationLocationsClearing);
          }
          if (data.StationLocations != null)
          {
           foreach (var kv in data.StationLocations)
           {
            var key = kv.Key;
            // Keys resolve through the static non-server lookup. Values are fetched or created
            // with this dictionary and its association id, then added with AddInternal at position
            // -1.
            var fieldStationLocationsKey = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.Location, Location>(SessionInstance, key, _fieldStationLocations);
            var value = kv.Value;
            var fieldStationLocationsValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.StationLocation, StationLocation>(SessionInstance, value, _fieldStationLocations, AssociationId.StationSetup_m_spStationLocations, false);
            _fieldStationLocations.AddInternal(fieldStationLocationsKey, fieldStationLocationsValue, -1);
           }
          }
         }
         else
         {
          if (data.StationLocations != null)
          {
           // The removal set is computed from the current contents and the incoming data before
           // any additions, so new entries cannot end up in it.
           var dicItemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.Location, Contracts.Data.Business.Objects.StationLocation, Location, StationLocation>(ref _fieldStationLocations, data.StationLocations);
           foreach (var kv in data.StationLocations)
           {
            var key = kv.Key;
            var fieldStationLocationsKey = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.Location, Location>(SessionInstance, key, _fieldStationLocations);
            var value = kv.Value;
            var fieldStationLocationsValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.StationLocation, StationLocation>(SessionInstance, value, _fieldStationLocations, AssociationId.StationSetup_m_spStationLocations, false);
            // A key that is already present keeps its existing value object. The looked-up value
            // is not put in its place, though GetOrCreateNonserver has already been called for it.
            if (!_fieldStationLocations.ContainsKey(fieldStationLocationsKey))
            {
             _fieldStationLocations.AddInternal(fieldStationLocationsKey, fieldStationLocationsValue, -1);
            }
            else
            {
            }
           }
           // Removes whatever keys the helper returned. Example: with existing {A, B} and incoming
           // {B, C}, C is added, B is kept, and A is removed if the helper lists it.
           foreach (var del in dicItemsToBeRemoved)
           {
            _fieldStationLocations.RemoveInternal(del);
           }
          }
          else
          {
           // Null incoming data empties the dictionary through ClearInternal, not through the
           // public path that the handlers guard.
           _fieldStationLocations.ClearInternal();
          }
         }
         #endregion
         if (data.VisionSystem != null)
         {
          // check if the type and OID is matching, if yes -> load properties of _fieldVisionSystem with it 
          if ( _fieldVisionSystem != null && _fieldVisionSystem.OID == data.VisionSystem.OID && (int)_fieldVisionSystem.ObjectType == data.VisionSystem.ObjectType_Int )
          {
           _fieldVisionSystem.LoadData(data.VisionSystem);
          }
          else
          {
           _fieldVisionSystem = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.VisionSystem, VisionSystem>(SessionInstance, data.VisionSystem, this, AssociationId.StationSetup_m_spVisionSystem, false);
          }
         }
         else
         {
          // Null data drops the reference. The setter's detach from the sub-object cache is not
          // called here.
          _fieldVisionSystem = null;
         }
         // Couplers store only ids. Resetting the cached objects to null makes the next getter
         // call resolve them again from the new ids.
         _fieldPCBCameraId.SetOID(data.PCBCamera, SessionInstance);
         _fieldPCBCamera = null;
         _fieldBarcodeSystemId.SetOID(data.BarcodeSystem, SessionInstance);
         _fieldBarcodeSystem = null;

         #region (_fieldPlacingAreas)
         // Placing areas follow the same build-or-reconcile steps as station locations, using
         // their own association id and handlers.
         if (_fieldPlacingAreas == null)
         {
          var internalList = new List<bool>();
          internalList.Add(true);
          if (IsResourceObject)
          {
           _fieldPlacingAreas = new DictionaryProxy<PlacingArea, SPIPlacingArea>(SessionInstance, this, false, internalList);
          }
          else
          {
           _fieldPlacingAreas = new DictionaryProxy<PlacingArea, SPIPlacingArea>(SessionInstance, this, AssociationId.StationSetup_m_spPlacingAreas, false, internalList);
           _fieldPlacingAreas.DictionaryAdding += new DictionaryChangeEvent(OnPlacingAreasAdding);
           _fieldPlacingAreas.DictionaryRemoving += new DictionaryChangeEvent(OnPlacingAreasRemoving);
           _fieldPlacingAreas.DictionaryClearing += new DictionaryChangeEvent(OnPlacingAreasClearing);
          }
          if (data.PlacingAreas != null)
          {
           foreach (var kv in data.PlacingAreas)
           {
            var key = kv.Key;
            var fieldPlacingAreasKey = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.PlacingArea, PlacingArea>(SessionInstance, key, _fieldPlacingAreas);
            var value = kv.Value;
            var fieldPlacingAreasValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.SPIPlacingArea, SPIPlacingArea>(SessionInstance, value, _fieldPlacingAreas, AssociationId.StationSetup_m_spPlacingAreas, false);
            _fieldPlacingAreas.AddInternal(fieldPlacingAreasKey, fieldPlacingAreasValue, -1);
           }
          }
         }
         else
         {
          if (data.PlacingAreas != null)
          {
           var dicItemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.PlacingArea, Contracts.Data.Business.Objects.SPIPlacingArea, PlacingArea, SPIPlacingArea>(ref _fieldPlacingAreas, data.PlacingAreas);
           foreach (var kv in data.PlacingAreas)
           {
            var key = kv.Key;
            var fieldPlacingAreasKey = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.PlacingArea, PlacingArea>(SessionInstance, key, _fieldPlacingAreas);
            var value = kv.Value;
            var fieldPlacingAreasValue = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.SPIPlacingArea, SPIPlacingArea>(SessionInstance, value, _fieldPlacingAreas, AssociationId.StationSetup_m_spPlacingAreas, false);
            if (!_fieldPlacingAreas.ContainsKey(fieldPlacingAreasKey))
            {
             _fieldPlacingAreas.AddInternal(fieldPlacingAreasKey, fieldPlacingAreasValue, -1);
            }
            else
            {
            }
           }
           foreach (var del in dicItemsToBeRemoved)
           {
            _fieldPlacingAreas.RemoveInternal(del);
           }
          }
          else
          {
           _fieldPlacingAreas.ClearInternal();
          }
         }
         #endregion
         if (data.StationConveyorSystemSetup != null)
         {
          // check if the type and OID is matching, if yes -> load properties of _fieldStationConveyorSystemSetup with it 
          if ( _fieldStationConveyorSystemSetup != null && _fieldStationConveyorSystemSetup.OID == data.StationConveyorSystemSetup.OID && (int)_fieldStationConveyorSystemSetup.ObjectType == data.StationConveyorSystemSetup.ObjectType_Int )
          {
           _fieldStationConveyorSystemSetup.LoadData(data.StationConveyorSystemSetup);
          }
          else
          {
           _fieldStationConveyorSystemSetup = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.StationConveyorSystemSetup, StationConveyorSystemSetup>(SessionInstance, data.StationConveyorSystemSetup, this, AssociationId.StationSetup_m_spStationConveyorSystemSetup, false);
          }
         }
         else
         {
          _fieldStationConveyorSystemSetup = null;
         }
         // Resource objects are also cached as static non-server objects. Together with the early
         // return above, this makes their first load final.
         if (IsResourceObject)
         {
          SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
         }
         // The object type is set and the completion hook runs before IsLoaded becomes true, so
         // any code the hook reaches still sees IsLoaded as false.
         UpdateObjectType(ObjectType.StationSetup);
         OnLoadDataComplete(data);
         IsLoaded = true;
        }
    }
    #region (Collection event handlers)
    /// <summary>
    /// Handlers are attached only for non-resource objects, and each throws, so public modification
    /// of these dictionaries fails. LoadData changes them only through AddInternal, RemoveInternal
    /// and ClearInternal. None of them ever returns an int.
    /// </summary>
    private static int OnStationLocationsAdding(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    private static int OnStationLocationsRemoving(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    private static int OnStationLocationsClearing(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    private static int OnPlacingAreasAdding(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    private static int OnPlacingAreasRemoving(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    private static int OnPlacingAreasClearing(object sender, DictionaryChangeArgs args) {throw new NotSupportedException("Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");}
    #endregion
    /// <summary>
    /// Fetches this object's current data by OID, ParentId and ServerObjectId and applies it
    /// through LoadData. It uses the same alive check and retry pattern as the setters but no
    /// TransactionScope. For a resource object that is already loaded, the fetched data is
    /// discarded by LoadData's early return.
    /// </summary>
    public override void Reload()
    {
        if (Logger.IsDebugEnabled)
        {
            Logger.DoLog("Starting StationSetup.Reload()");
        }
        int retryCount = 0;
        while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
        {
         try
         {
          if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
          {
           ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
          }
          else
          {
           // The channel call and LoadData both sit inside the try, so a communication fault in
           // either step leads to a retry. Any other exception is logged and rethrown.
           Contracts.Data.Business.Objects.StationSetup data = GetChannel().Reload(OID, ParentId, ServerObjectId);
           LoadData(data);
           // The service is marked alive only after the data has been applied, then the loop
           // stops.
           SessionInstance.IsServiceAlive = true;
           break;
          }
         }
         catch (CommunicationException ex)
         {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
         }
         catch (System.Net.Sockets.SocketException soex)
         {
          ReliableChannelHelper.HandleCommunicationError(ref retryCount, soex, SessionInstance);
         }
         catch (Exception ex)
         {
          Logger.DoLog("StationSetup.Reload(): Got exception!", Logger.LogLevel.Error, ex);
          throw;
         }
        }
    }
    #endregion
}
}
