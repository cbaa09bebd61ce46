/*
 * Proxy for a component shape object that lives on a server: constructors create the server object
 * through a channel and load the returned data into local fields, notification and undo handlers
 * keep those fields current, and business-rule hooks reload state after rule-relevant changes.
 * Each constructor runs inside a transaction scope with a retry loop, so communication and socket
 * errors are retried up to the session's limit, while any other exception is logged and rethrown.
 * Data reaches the fields along three paths: OnLoadData at creation or reload,
 * OnCustomProcessUpdateNotification for pushed changes, and OnCustomUndo, which swaps in saved
 * values. After deserialization the object is rebound to the initializing session, cached when it
 * is a resource object, and its parents are restored.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System;

using Ai = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Ap = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Bi = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Bo = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Pt = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using To = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.Common.Proxy.Logging;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary> 
    /// ComponentShape class
    /// </summary>
    public sealed partial class ComponentShape : ServerObjectBase, Bi.IRestrictionObjectBase, Ai.IObject,
        System.Runtime.Serialization.IDeserializationCallback, Ai.IProxy, Ai.IUndo
    {
    #region Business Rules handling

        /// <summary>
        /// Reload brings this object's fields back from the server after the rule check. The object
        /// is then passed to the session's RequiresReloadOnRollback, so a rolled-back transaction
        /// involves this object as well.
        /// </summary>
        private void OnBusinessRuleCheckSetTestModeBeforePlacement()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }


        /// <summary>
        /// The handler does not look at which reserve type was removed. It runs BusinessRuleReload
        /// on this whole shape.
        /// </summary>
        private void OnRemovePackageBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType reserveType)
        {
            BusinessRuleReload();

        }


        /// <summary>
        /// The changed dictionary value is cast straight to FeederOffset and reloaded, so it must
        /// be a FeederOffset. A value of another type throws InvalidCastException, and a null value
        /// throws NullReferenceException.
        /// </summary>
        private void OnReserveTypesAddingBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            ((Bo.FeederOffset)args.Value).Reload();

        }


        /// <summary>
        /// When an entry is removed there is no offset left to refresh, so this shape itself is
        /// reloaded through BusinessRuleReload.
        /// </summary>
        private void OnReserveTypesRemovingBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            BusinessRuleReload();
        }


        /// <summary>
        /// This uses the same two steps as the test-mode handler: reload from the server, then hand
        /// this object to the session for rollback handling.
        /// </summary>
        private void OnBusinessRuleCheckSetDefaultReserveType()
        {
            Reload();
            SessionInstance.RequiresReloadOnRollback(this);
        }


        /// <summary>
        /// Only Identity is reloaded here, not the whole shape, so the other cached fields keep
        /// their values.
        /// </summary>
        private void OnBusinessRuleCheckSetLRUNumber()
        {
            Identity.Reload();
        }

        #region BRC_Initialize

        /// <summary>
        /// Takes over the values of the loaded data object.
        /// </summary>
        protected override void OnLoadData(Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {


            // The as cast gives null for a data object of any other type. In that case nothing is
            // copied and no exception is raised.
            var dataObject = dataObjectBase as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape;

            if (dataObject != null)
            {

                // Only Force, VerticalNozzle and the four travel-profile fields are copied. Every
                // other field keeps its declared initial value.
                _fieldForce = dataObject.Force;
                _fieldVerticalNozzle = dataObject.VerticalNozzle;
                _fieldTravelProfilePickupLower = dataObject.TravelProfilePickupLower;
                _fieldTravelProfilePickupRaise = dataObject.TravelProfilePickupRaise;
                _fieldTravelProfilePlaceLower = dataObject.TravelProfilePlaceLower;
                _fieldTravelProfilePlaceRaise = dataObject.TravelProfilePlaceRaise;

            }

        }

        /// <summary>
        /// Applies a property change pushed by the server straight to the cached field, with no
        /// round trip. The integer id is cast to PropertyId, and an id with no case leaves all
        /// fields unchanged.
        /// </summary>
        internal override void OnCustomProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet)
        {
            switch ((Pt.PropertyId)packet.PropertyId_Int)
            {

                case Pt.PropertyId.ComponentShape_Force:
                {
                    // Unboxing needs the exact boxed type. NewValue must be a boxed double here,
                    // and a boxed int 2 would throw InvalidCastException.
                    _fieldForce = (double)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_VerticalNozzle:
                {
                    _fieldVerticalNozzle = (bool)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_TravelProfilePickupLower:
                {
                    // The travel-profile cases expect a boxed int. A boxed long or short carrying
                    // the same number still fails to unbox.
                    _fieldTravelProfilePickupLower = (int)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_TravelProfilePickupRaise:
                {
                    _fieldTravelProfilePickupRaise = (int)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_TravelProfilePlaceLower:
                {
                    _fieldTravelProfilePlaceLower = (int)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_TravelProfilePlaceRaise:
                {
                    _fieldTravelProfilePlaceRaise = (int)packet.NewValue;
                    break;
                }

                case Pt.PropertyId.ComponentShape_VACSwitchMode:
                {
                    break;
                }

                case Pt.PropertyId.ComponentShape_VacuumCheck:
                {
                    break;
                }

            }
        }

        /// <summary>
        /// Undo works by exchanging values: value is written into the field, and the field's
        /// previous value is returned. Example: with _fieldTravelProfilePickupLower = 3 and value =
        /// 1, the field becomes 1 and boxed 3 comes back, and passing that 3 in again restores the
        /// field.
        /// </summary>
        internal override object OnCustomUndo(Pt.PropertyId propertyId, object value)
        {
            
                // Property ids with no case here fall through, and the argument is returned as it
                // came in.
                switch (propertyId)
                {

                    case Pt.PropertyId.ComponentShape_VerticalNozzle:
                    {
                        // The log entry records both the current and the incoming value before the
                        // exchange, under the Undo category.
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
                                   "] Value ] [" + _fieldVerticalNozzle + "] Orig Value = [" + value + "].", "Undo");
                        // The current value is boxed into swap before the field is overwritten.
                        // Without this step the value returned to the caller would be lost.
                        object swap = _fieldVerticalNozzle;
                        _fieldVerticalNozzle = (bool) value;
                        value = swap;
                        break;
                    }

                    case Pt.PropertyId.ComponentShape_TravelProfilePickupLower:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
                                   "] Value ] [" + _fieldTravelProfilePickupLower + "] Orig Value = [" + value + "].", "Undo");
                        object swap = _fieldTravelProfilePickupLower;
                        _fieldTravelProfilePickupLower = (int) value;
                        value = swap;
                        break;
                    }

                    case Pt.PropertyId.ComponentShape_TravelProfilePickupRaise:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
                                   "] Value ] [" + _fieldTravelProfilePickupRaise + "] Orig Value = [" + value + "].", "Undo");
                        object swap = _fieldTravelProfilePickupRaise;
                        _fieldTravelProfilePickupRaise = (int) value;
                        value = swap;
                        break;
                    }

                    case Pt.PropertyId.ComponentShape_TravelProfilePlaceLower:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
                                   "] Value ] [" + _fieldTravelProfilePlaceLower + "] Orig Value = [" + value + "].", "Undo");
                        object swap = _fieldTravelProfilePlaceLower;
                        _fieldTravelProfilePlaceLower = (int) value;
                        value = swap;
                        break;
                    }

                    case Pt.PropertyId.ComponentShape_TravelProfilePlaceRaise:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId +
                                   "] Value ] [" + _fieldTravelProfilePlaceRaise + "] Orig Value = [" + value + "].", "Undo");
                        object swap = _fieldTravelProfilePlaceRaise;
                        _fieldTravelProfilePlaceRaise = (int) value;
                        value = swap;
                        break;
                    }

                }

         
            // For a handled id this is the field's value before the undo. For any other id it is
            // the unchanged argument.
            return value;
        }

        #endregion

        #region BRC_NewObject

        /// <summary>
        /// Each creation hook for a shape kind returns its argument as it received it, so the new
        /// proxy passes through with no change or check applied.
        /// </summary>
        private static ComponentShape OnCreateChipBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateMelfBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateTantalBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateECSBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateSO2BusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateSO2JBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateQFPBusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateLcc2BusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreatePlcc4BusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateLcc4BusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        private static ComponentShape OnCreateBGABusinessRuleCheck(ComponentShape proxyReturn)
        {
            return proxyReturn;
        }

        #endregion

        #region BRC_PlacementForceRaw
        /// <summary>
        /// Changing the raw placement force triggers BusinessRuleReload, so values that depend on
        /// it are fetched again from the server.
        /// </summary>
        void OnBusinessRuleCheckSetPlacementForceRaw()
        {
            BusinessRuleReload();        
        }
        #endregion
        
        #region BRC_PlacementForce
        /// <summary>
        /// The integer placement-force setter triggers the same BusinessRuleReload as the raw one.
        /// </summary>
        void OnBusinessRuleCheckSetPlacementForceInteger()
        {
            BusinessRuleReload();
        }

        #endregion

        #endregion

        #region Serialization/Deserialization event handling

        /// <summary>
        /// OnDeserialization event handling
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // After the deserialization we are no longer in the old transaction context
            // of the serialized object.
            SetSessionInstance(Ap.Session.InitializingSessionForDeserialization);

            // Cache static objects
            if (_session != null && IsResourceObject)
            {
                // The null check on _session depends on SetSessionInstance having run just above.
                // Only resource objects are cached, keyed by OID.
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Parents are restored last, after the session is set and the cache entry is made.
            SetParentsAfterDeserialization();
        }

        #endregion


        /// <summary>
        /// These declared values are the state a shape has until OnLoadData or a notification
        /// overwrites them. OnLoadData replaces only six of them.
        /// </summary>
        int _fieldTravelProfilePickupLower = 1;              
        int _fieldTravelProfilePickupRaise = 2;              
        int _fieldTravelProfilePlaceLower = 5;              
        int _fieldTravelProfilePlaceRaise = 9;              
        /// <summary>
        /// OnLoadData, the update notification and OnCustomUndo all write this value, so it can
        /// change from any of those three paths.
        /// </summary>
        bool _fieldVerticalNozzle = false;              
        int _fieldHandlingInfo = 16386;              
        int _fieldComponentsPerReel = 0;              
        int _fieldBlastAirPlacement = 150;              
        int _fieldPickupWaitingTime = 0;              
        int _fieldBlastAirPutdown = 150;              
        int _fieldPlaceWaitingTime = 0;              
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupMode _fieldPickupMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupMode.WithContact;      
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VacuumSwitchMode _fieldVACSwitchMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VacuumSwitchMode.Vacuum;      
        double _fieldThickness = 0;              
        double _fieldThicknessTolerance = 0;              
        bool _fieldRejectFeeder = false;              
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPresenceCheckMode _fieldTestModeBeforePlacement = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPresenceCheckMode.PresenceOnly;      
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupComponentPresenceCheckMode _fieldTestModeAfterPickup = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupComponentPresenceCheckMode.PresenceOnly;      
        bool _fieldStopAfterPickupError = false;              
        bool _fieldDoInspection = false;              
        bool _fieldDoFaceDownRecognition = false;              
        double _fieldWeight = 0;              
        double _fieldVacuumLeackage = 0;              
        bool _fieldSuppressLimitCheck = false;              
        global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType _fieldVisionCompatibility = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType.SiplaceVision;      
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SpecialPlacementProcess _fieldSpecialPlacementProcess = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SpecialPlacementProcess.Standard;      
        double _fieldCoplanarityTolerance = 0;              
        bool _fieldDoNotReject3DCoplanarity = false;              
        double _fieldCustomMass = 0;              
        bool _fieldUseCustomMassDefinition = false;              
        bool _fieldCheckColinearity = false;              
        bool _fieldCheckLeadLength = false;              
        bool _fieldCheckLeadWidth = false;              
        int _fieldPitch = 0;              
        double _fieldCreepDistanceZ = 0;              
        bool _fieldCheckForUprightPickedComponents = false;              
        bool _fieldPickupWithLowForce = false;              
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrecisionClass _fieldRequiredPrecisionClass = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrecisionClass.Undefined;          
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Orientation90Degrees _fieldNozzleOrientation = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Orientation90Degrees.Value0;          
        double _fieldCompressionDistance = 0;              
        bool _fieldRequiresPin1Check = false;              
        double _fieldOffsetBarcodeFiducialX = 0;              
        double _fieldOffsetBarcodeFiducialY = 0;              
        /// <summary>
        /// The readonly field cannot be reassigned, so every use goes through this single Coupler
        /// instance, created with the object.
        /// </summary>
        readonly Ap.Coupler _fieldBarcodeFiducialTypeId = new Ap.Coupler(); 
        double _fieldBarcodeFiducialAngle = 0;              
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StandardDeviationClass _fieldPlacementAccuracyStandardDeviation = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StandardDeviationClass.Sigma_3;      
        int _fieldPlacementAccuracy = 25;              
        bool _fieldEnableOddShapedHandling = false;              
        bool _fieldCheckBoardLockSnapIn = false;              
        double _fieldSnapInCheckZThreshold = 0.5;              
        double _fieldTouchlessPlacementZDistance = 0.05;              
        Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementForceSetting _fieldPlacementForceSetting = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementForceSetting.Standard;      
        double _fieldPickupForce = 2;              
        /// <summary>
        /// Force starts at 2, the same as PickupForce. It is overwritten by OnLoadData and by
        /// ComponentShape_Force notifications, and OnCustomUndo has no case for it.
        /// </summary>
        double _fieldForce = 2;              

        /// <summary>
        /// This overload creates a fresh FeederOffset bound to this object's session and delegates
        /// to the two-argument form.
        /// </summary>
        public void AssignReserveType(Bi.IReserveType reserveType)
        {
            AssignReserveType(reserveType, new Bo.FeederOffset(SessionInstance));
        }

        public void AssignReserveType(Bi.IReserveType reserveType, Bo.FeederOffset spOffset)
        {
            // The reserve type is the key and the offset is the value stored with it in
            // ReserveTypes.
            ReserveTypes.Add(reserveType, spOffset);
        }

        /// <summary>Constructors
        ///
        /// Mandatory default/empty, folder and session constructor!
        ///
        /// </summary>     
         [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentShape(ProxyArch.Session session) if you are connecting to more than one adapter.")]
         public ComponentShape() : base()  //Default Constructor
         {
				// All creation work runs inside a transaction scope. If an exception leaves the
				// block before Commit, the using statement disposes the scope without committing.
				using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    // retries is passed by ref to ReliableChannelHelper, so the helper methods
                    // decide how much each failed attempt counts.
                    int retries = 0;
                    // The loop ends on break after a successful load, or when retries reaches
                    // MaxNumberOfRetryAttempts. If that limit is zero or less, the body never runs
                    // and no server data is loaded.
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // When the session marks the service as down and is not initializing,
                            // liveness is checked before any creation is tried. continue then
                            // restarts the loop without calling the channel.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                            // With no folder given, the object is created in the session's
                            // temporary folder for the ComponentShape server type.
                            int folderOID = SessionInstance.GetTempFolder(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.ComponentShape).OID;
                            // The server creates the object in the folder with that OID, and the
                            // data object it returns is loaded into this proxy.
                            LoadData(GetChannel().CreateFromFolder(folderOID));
                            // A successful call marks the service alive, so later constructions
                            // skip the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // The helper receives retries by ref. The loop then tries again while
                            // the count stays below the limit.
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            // Socket errors follow the same retry path as communication errors.
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged at Error level and rethrown with its
                            // stack trace kept. The transaction scope is then disposed without
                            // Commit.
                            Logger.DoLog("ComponentShape(): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    // Commit is reached after the loop ends, whether through break or through the
                    // retry count reaching its limit.
                    newScope.Commit();
                }                         
         }

         /// <summary>
         /// This constructor creates the object in the given folder rather than in a temporary
         /// folder.
         /// </summary>
         [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentShapeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
         public ComponentShape(Folder folder) : base()
         {
             // The scope and retry loop work exactly as in the default constructor.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                       // folder.OID is read inside the try block. A null folder raises
                       // NullReferenceException, which the general catch logs and rethrows.
                       LoadData(GetChannel().CreateFromFolder(folder.OID));
                       SessionInstance.IsServiceAlive = true;
                       break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    newScope.Commit();
                }             
         }
        
		//Named constructor

         [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentShape(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
         public ComponentShape(string strName, string strUserText): base()
         {      
             // Same scope and retry pattern, but the object is created with a name and user text.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }
                            // Without a folder, the temporary ComponentShape folder is used again.
                            int folderOID = SessionInstance.GetTempFolder(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.ComponentShape).OID;
                            // Name and user text are passed to the server unchanged.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    newScope.Commit();
                }              
         }

         // Named constructor in a folder
         [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentShape(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
         public ComponentShape(Folder folder, string strName, string strUserText)
             : base()
         {
             // This combines an explicit folder with name and user text.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
             {
                 int retries = 0;
                 while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                 {
                     try
                     {
                         if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                         {
                             ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                             continue;
                         }

                         // A null folder fails here and is logged and rethrown by the general
                         // catch.
                         LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                         SessionInstance.IsServiceAlive = true;
                         break;
                     }
                     catch (System.ServiceModel.CommunicationException ex)
                     {
                         ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                     }
                     catch (System.Net.Sockets.SocketException ex)
                     {
                         ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                     }
                     catch (Exception ex)
                     {
                         Logger.DoLog("ComponentShape(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                         throw;  //this should rethrow the current execption in C#3.0
                     }
                 }
                 newScope.Commit();
             }              
         }

         // Named constructor in a folder
         [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentShape(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
         public ComponentShape(Folder folder, string strName)
             : base()
         {
             // This variant takes a folder and a name but no user text.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                            // CreateFromFolderWithName sends only the folder OID and the name.
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    newScope.Commit();
                }               
         }


         /// <summary>Standard session constructor </summary>
         public ComponentShape(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {            
             // base(session) binds the object to the given session, so SessionInstance, the scope,
             // the retry limit and the liveness flags all come from that session.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                            // As with the default constructor, the object goes into that session's
                            // temporary ComponentShape folder.
                            int folderOID = SessionInstance.GetTempFolder(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.ComponentShape).OID;
                            LoadData(GetChannel().CreateFromFolder(folderOID));
                            // This sets IsServiceAlive on the passed session only.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    newScope.Commit();
                }           
        }

        //Constructor inside a folder
        /// <summary>
        /// Constructor (for new user code)
        /// </summary>
        public ComponentShape(Folder folder, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {            
             // This pairs the given session with the given folder.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                       // The folder's OID is used with this session's channel, so the folder has
                       // to belong to the same server connection for the call to succeed.
                       LoadData(GetChannel().CreateFromFolder(folder.OID));
                       SessionInstance.IsServiceAlive = true;
                       break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    newScope.Commit();
                }         
        }
        
        //Named constructor
        /// <summary>
        /// Constructor (for new user code)
        /// </summary>
        public ComponentShape(string strName, string strUserText, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {            
             // This pairs the given session with a name and user text in the temporary folder.
             using (ProxyArch.TransactionScope newScope = new ProxyArch.TransactionScope(
					 SessionInstance))
                {
                    int retries = 0;
                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                                continue;
                            }

                            int folderOID = SessionInstance.GetTempFolder(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.ComponentShape).OID;
                            // This is the same creation call as the named constructor without a
                            // session, but it runs through the passed session's channel.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folderOID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentShape(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                            throw;  //this should rethrow the current execption in C#3.0
                        }
                    }
                    // The commit happens on the scope opened with the passed session.
                    newScope.Commit();
                }               
        }
    
    }
}
