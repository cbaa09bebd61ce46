/*
 * Keeps a local copy of one dip-handling settings object that lives in a remote service, and
 * forwards every change to that service over a channel the session supplies. The constructors do
 * one of two things: they ask the service to create the object, optionally seeded with initial
 * values, or they wrap data and notifications the service has already delivered. Each of those
 * paths ends in LoadData or in applied update packets, which fill the private fields that the
 * cached getters return. A setter sends the value inside a TransactionScope first, then hands the
 * old value to RollbackManager and stores the new one, so the local copy changes only after the
 * service call has returned. The flux material is held as a Coupler OID plus a lazily resolved
 * ProcessMaterial, and the find, child-collection and undo methods keep these two in step.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using System.ComponentModel;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using DataContractBiz = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using DataContractBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    #endregion

    [Serializable]
    public sealed partial class DipHandlingInfo : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region member fields

        /// <summary>
        /// Starts at NoDipping, matching the DefaultValue on Mode. LoadData, update packets and
        /// Undo are the only code in this class that writes the field besides the Mode setter.
        /// </summary>
        private DippingMode _fieldMode = DippingMode.NoDipping;
        /// <summary>
        /// Raw dwell time as the service reports it. The 0 to 100000 range in the DwellTime
        /// attributes is not checked anywhere in this class.
        /// </summary>
        private int _fieldDwellTime = 0;
        private bool _fieldInspectAfterDipping = false;
        /// <summary>
        /// The initial 100 matches the DefaultValue of FluxThickness. Objects built without any
        /// data keep this value until a load or an update packet overwrites it.
        /// </summary>
        private int _fieldFluxThickness = 100;

        /// <summary>
        /// Holds only the server OID of the assigned flux material. The field is readonly because
        /// the same Coupler instance is re-pointed with SetOID and never replaced. Its IsLoaded
        /// state decides whether a material can be resolved at all.
        /// </summary>
        private readonly Coupler _fieldAssignedFluxMaterialId = new Coupler();
        /// <summary>
        /// Cache for the material that belongs to the coupler's OID. Null here means either no
        /// material or not resolved yet, so code must consult the coupler before treating null as
        /// none. LoadData resets it to null after every load.
        /// </summary>
        private ProcessMaterial _fieldAssignedFluxMaterial;
        /// <summary>
        /// Flag copied from the service. This class only stores it and does not relate it to
        /// CreepDistanceZ.
        /// </summary>
        private bool _fieldCustomDippingCreepDistanceSettings = false;
        private double _fieldCreepDistanceZ = 0.0;
        /// <summary>
        /// Local mirror of the force setting. The UseStandardForce and UseLowForce setters never
        /// change it; only LoadData, update packets, Undo and the DippingForceSetting setter do.
        /// </summary>
        private PlacementForceSetting _fieldDippingForceSetting = PlacementForceSetting.Standard;
        /// <summary>
        /// The initial 2 matches the DefaultValue on Force.
        /// </summary>
        private double _fieldForce = 2;
        /// <summary>
        /// Both speed percentages start at 100, the top of their documented 1 to 100 range.
        /// </summary>
        private int _fieldAxisTravelSpeedDownPercentage = 100;
        private int _fieldAxisTravelSpeedUpPercentage = 100;

        #endregion
        /// <summary>
        /// This obsolete overload takes only the low-force flag. It routes to the overload that
        /// lists the speed percentages before the force arguments and passes null for the
        /// standard-force flag and for the force value, so neither is sent in the creation request.
        /// No session reaches the base constructor along this chain.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage, 
            Nullable<bool> bUseLowForce) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, bCustomDippingCreepDistanceSettings, dCreepDistanceZ, nAxisTravelSpeedDownPercentage, nAxisTravelSpeedUpPercentage, null, bUseLowForce, null)
        {
        }

        /// <summary>
        /// Session-aware twin of the overload above. It places the same nulls, so UseStandardForce
        /// and Force stay unset, and it carries the session through to the final constructor, which
        /// hands it to the base.
        /// </summary>
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage, 
            Nullable<bool> bUseLowForce, Session session) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, bCustomDippingCreepDistanceSettings, dCreepDistanceZ, nAxisTravelSpeedDownPercentage, nAxisTravelSpeedUpPercentage, null, bUseLowForce, null, session)
        {
        }
        /// <summary>
        /// Five-value obsolete form. All seven trailing defaults are null, so the creation request
        /// carries only mode, dwell time, inspect flag, flux thickness and, when one is given, the
        /// material OID.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyBizTypes.DippingMode? objMode, int? nDwellTime, bool? bInspectAfterDipping, int? nFluxThickness, ProxyBiz.ProcessMaterial objAssignedFluxMaterial, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo(Nullable<DippingMode> objMode, Nullable<int> nDwellTime, Nullable<bool> bInspectAfterDipping, Nullable<int> nFluxThickness, ProcessMaterial objAssignedFluxMaterial) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, default(Nullable<bool>), default(Nullable<double>), default(Nullable<bool>), default(Nullable<bool>), default(Nullable<double>), default(Nullable<int>), default(Nullable<int>))
        {
        }

        /// <summary>
        /// Same five-value form bound to an explicit session. The nulls are matched by type to the
        /// overload ordered creep flag, creep distance, standard flag, low flag, force, down speed,
        /// up speed, session.
        /// </summary>
        public DipHandlingInfo(Nullable<DippingMode> objMode, Nullable<int> nDwellTime, Nullable<bool> bInspectAfterDipping, Nullable<int> nFluxThickness, ProcessMaterial objAssignedFluxMaterial, Session session) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, default(Nullable<bool>), default(Nullable<double>), default(Nullable<bool>), default(Nullable<bool>), default(Nullable<double>), default(Nullable<int>), default(Nullable<int>), session)
        {
        }
        /// <summary>
        /// Three-value obsolete form. The cast on null gives the material argument a definite type,
        /// so overload resolution picks the twelve-argument constructor. Every setting after the
        /// inspect flag stays unset.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyBizTypes.DippingMode? objMode, int? nDwellTime, bool? bInspectAfterDipping, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo(Nullable<DippingMode> objMode, Nullable<int> nDwellTime, Nullable<bool> bInspectAfterDipping) : this(objMode, nDwellTime, bInspectAfterDipping, default(Nullable<int>), (ProcessMaterial) null, default(Nullable<bool>), default(Nullable<double>), default(Nullable<bool>), default(Nullable<bool>), default(Nullable<double>), default(Nullable<int>), default(Nullable<int>))
        {
        }

        /// <summary>
        /// Session version of the three-value form. The attribute on its obsolete twin points
        /// callers here when more than one adapter is connected.
        /// </summary>
        public DipHandlingInfo(Nullable<DippingMode> objMode, Nullable<int> nDwellTime, Nullable<bool> bInspectAfterDipping, Session session) : this(objMode, nDwellTime, bInspectAfterDipping, default(Nullable<int>), (ProcessMaterial) null, default(Nullable<bool>), default(Nullable<double>), default(Nullable<bool>), default(Nullable<bool>), default(Nullable<double>), default(Nullable<int>), default(Nullable<int>), session)
        {
        }
        /// <summary>
        /// Accepts the speed percentages ahead of the force arguments. It only reorders them into
        /// the main obsolete constructor, which expects standard flag, low flag and force before
        /// the speeds.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage, 
            Nullable<bool> bUseStandardForce, 
            Nullable<bool> bUseLowForce, 
            Nullable<double> dForce) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, bCustomDippingCreepDistanceSettings, dCreepDistanceZ, bUseStandardForce, bUseLowForce, dForce, nAxisTravelSpeedDownPercentage, nAxisTravelSpeedUpPercentage)
        {
        }

        /// <summary>
        /// A reordering shim like the one above, except that it forwards the session so the new
        /// object binds to it rather than to the base default.
        /// </summary>
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage, 
            Nullable<bool> bUseStandardForce, 
            Nullable<bool> bUseLowForce, 
            Nullable<double> dForce, Session session) : this(objMode, nDwellTime, bInspectAfterDipping, nFluxThickness, objAssignedFluxMaterial, bCustomDippingCreepDistanceSettings, dCreepDistanceZ, bUseStandardForce, bUseLowForce, dForce, nAxisTravelSpeedDownPercentage, nAxisTravelSpeedUpPercentage, session)
        {
        }
        /// <summary>
        /// Main obsolete creation constructor. It fills a data contract with the arguments that
        /// have values, asks the service to create the object from it and loads what comes back. It
        /// uses the parameterless base, so SessionInstance is whatever the base provides when no
        /// session is given.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<bool> bUseStandardForce, 
            Nullable<bool> bUseLowForce, 
            Nullable<double> dForce, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage)
        {
            #region Entering Method

            // The debug message is a fixed text, so the argument values never appear in the log.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo((DataContractBizTypes.DippingMode)(int)objMode,nDwellTime,bInspectAfterDipping,nFluxThickness,objAssignedFluxMaterial==null?0:objAssignedFluxMaterial.OID,bCustomDippingCreepDistanceSettings,dCreepDistanceZ,bUseStandardForce,bUseLowForce,dForce,nAxisTravelSpeedDownPercentage,nAxisTravelSpeedUpPercentage)");
            }

            #endregion

            // The scope wraps the creation call. Commit runs only if control leaves the retry loop
            // normally; a rethrown exception skips Commit, and the using block disposes the scope.
            using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
            {
                // ReliableChannelHelper receives this counter by ref, and nothing else in the loop
                // changes it. Leaving the loop without a successful call therefore depends on
                // those helpers moving it up to MaxNumberOfRetryAttempts.
                int nRetryAttempt = 0;
                while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the service is marked dead and the session is not initializing,
                        // this pass only runs the liveness check and creates nothing. The creation
                        // is tried on a later pass. While the session is initializing, the call is
                        // attempted even if IsServiceAlive is false.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Fresh contract object. Any property not assigned below keeps the
                            // default of that contract type.
                            DataContractBiz.DipHandlingInfo objData = new DataContractBiz.DipHandlingInfo();
                            // A null argument means not specified, so each value is copied only
                            // when it is present. The enum travels as its int value through
                            // Mode_Int.
                            if (objMode.HasValue)
                            {
                                objData.Mode_Int = (Int32)objMode;
                            }
                            if (nDwellTime.HasValue)
                            {
                                objData.DwellTime = (Int32)nDwellTime;
                            }
                            if (bInspectAfterDipping.HasValue)
                            {
                                objData.InspectAfterDipping = (Boolean)bInspectAfterDipping;
                            }
                            // Flux thickness is sent as given, with no range check on the client
                            // side.
                            if (nFluxThickness.HasValue)
                            {
                                objData.FluxThickness = (Int32)nFluxThickness;
                            }
                            // The material is sent by OID, not as an object. A null material
                            // leaves AssignedFluxMaterial unassigned on the contract.
                            if (objAssignedFluxMaterial != null)
                            {
                                objData.AssignedFluxMaterial = objAssignedFluxMaterial.OID;
                            }
                            if (bCustomDippingCreepDistanceSettings.HasValue)
                            {
                                objData.CustomDippingCreepDistanceSettings = (Boolean)bCustomDippingCreepDistanceSettings;
                            }
                            if (dCreepDistanceZ.HasValue)
                            {
                                objData.CreepDistanceZ = (Double)dCreepDistanceZ;
                            }
                            // The two force flags and the force value are all copied as given.
                            // This constructor does not reconcile them, so the service receives
                            // whatever combination the caller chose.
                            if (bUseStandardForce.HasValue)
                            {
                                objData.UseStandardForce = (Boolean)bUseStandardForce;
                            }
                            if (bUseLowForce.HasValue)
                            {
                                objData.UseLowForce = (Boolean)bUseLowForce;
                            }
                            if (dForce.HasValue)
                            {
                                objData.Force = (Double)dForce;
                            }
                            // Speed percentages are copied unchecked. Their 1 to 100 range is
                            // enforced only where the service enforces it.
                            if (nAxisTravelSpeedDownPercentage.HasValue)
                            {
                                objData.AxisTravelSpeedDownPercentage = (Int32)nAxisTravelSpeedDownPercentage;
                            }
                            if (nAxisTravelSpeedUpPercentage.HasValue)
                            {
                                objData.AxisTravelSpeedUpPercentage = (Int32)nAxisTravelSpeedUpPercentage;
                            }
                            
                            // The fields are filled from what CreateWithInitialData returns, not
                            // from the arguments. Any value the service adjusts or fills in is
                            // what the getters report afterwards, including the new OID.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            // A successful call marks the service alive, so later calls in this
                            // session skip the ForceCheckAlive branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException objException)
                    {
                        // Communication and socket failures are retried through the helper, which
                        // gets the counter by ref. Any other exception is logged and rethrown at
                        // once, ending the loop without Commit.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException objSocketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                    }
                    catch (Exception objException)
                    {
                        Logger.DoLog(
                            "DipHandlingInfo(ProxyBizTypes.DippingMode? objMode,int? nDwellTime,bool? bInspectAfterDipping,int? nFluxThickness,ProxyBiz.ProcessMaterial objAssignedFluxMaterial,bool? bCustomDippingCreepDistanceSettings,double? dCreepDistanceZ,bool? bUseStandardForce,bool? bUseLowForce,double? dForce,int? nAxisTravelSpeedDownPercentage,int? nAxisTravelSpeedUpPercentage): Got exception!",
                            Logger.LogLevel.Error, objException);
                        // The rethrow keeps the original exception and stack trace for the caller.
                        throw;
                    }
                }
                // Reached both after a successful call and after the counter runs out, so the
                // scope is committed in either case.
                objTransactionScope.Commit();
            }

        }

        /// <summary>
        /// Non-obsolete counterpart of the constructor above. The body is the same, except that the
        /// session goes to the base first, so SessionInstance refers to it before the transaction
        /// and the retries use it.
        /// </summary>
        public DipHandlingInfo(
            Nullable<DippingMode> objMode, 
            Nullable<int> nDwellTime, 
            Nullable<bool> bInspectAfterDipping, 
            Nullable<int> nFluxThickness, 
            ProcessMaterial objAssignedFluxMaterial, 
            Nullable<bool> bCustomDippingCreepDistanceSettings, 
            Nullable<double> dCreepDistanceZ, 
            Nullable<bool> bUseStandardForce, 
            Nullable<bool> bUseLowForce, 
            Nullable<double> dForce, 
            Nullable<int> nAxisTravelSpeedDownPercentage, 
            Nullable<int> nAxisTravelSpeedUpPercentage, Session session) : base(session)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo((DataContractBizTypes.DippingMode)(int)objMode,nDwellTime,bInspectAfterDipping,nFluxThickness,objAssignedFluxMaterial==null?0:objAssignedFluxMaterial.OID,bCustomDippingCreepDistanceSettings,dCreepDistanceZ,bUseStandardForce,bUseLowForce,dForce,nAxisTravelSpeedDownPercentage,nAxisTravelSpeedUpPercentage)");
            }

            #endregion

            using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
            {
                int nRetryAttempt = 0;
                while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // During session initialization the liveness check is bypassed and the
                        // creation call goes straight to the service.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Only arguments with values are copied into this contract. Null
                            // arguments leave the matching contract properties at their defaults.
                            DataContractBiz.DipHandlingInfo objData = new DataContractBiz.DipHandlingInfo();
                            if (objMode.HasValue)
                            {
                                objData.Mode_Int = (Int32)objMode;
                            }
                            if (nDwellTime.HasValue)
                            {
                                objData.DwellTime = (Int32)nDwellTime;
                            }
                            if (bInspectAfterDipping.HasValue)
                            {
                                objData.InspectAfterDipping = (Boolean)bInspectAfterDipping;
                            }
                            if (nFluxThickness.HasValue)
                            {
                                objData.FluxThickness = (Int32)nFluxThickness;
                            }
                            if (objAssignedFluxMaterial != null)
                            {
                                objData.AssignedFluxMaterial = objAssignedFluxMaterial.OID;
                            }
                            if (bCustomDippingCreepDistanceSettings.HasValue)
                            {
                                objData.CustomDippingCreepDistanceSettings = (Boolean)bCustomDippingCreepDistanceSettings;
                            }
                            if (dCreepDistanceZ.HasValue)
                            {
                                objData.CreepDistanceZ = (Double)dCreepDistanceZ;
                            }
                            if (bUseStandardForce.HasValue)
                            {
                                objData.UseStandardForce = (Boolean)bUseStandardForce;
                            }
                            if (bUseLowForce.HasValue)
                            {
                                objData.UseLowForce = (Boolean)bUseLowForce;
                            }
                            if (dForce.HasValue)
                            {
                                objData.Force = (Double)dForce;
                            }
                            if (nAxisTravelSpeedDownPercentage.HasValue)
                            {
                                objData.AxisTravelSpeedDownPercentage = (Int32)nAxisTravelSpeedDownPercentage;
                            }
                            if (nAxisTravelSpeedUpPercentage.HasValue)
                            {
                                objData.AxisTravelSpeedUpPercentage = (Int32)nAxisTravelSpeedUpPercentage;
                            }
                            
                            // LoadData assigns the OID returned by the service and registers the
                            // object in the session cache under that OID.
                            LoadData(GetChannel().CreateWithInitialData(objData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException objException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException objSocketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                    }
                    catch (Exception objException)
                    {
                        // The logged signature differs from the obsolete constructor's only by the
                        // session parameter, which tells the two paths apart in the log.
                        Logger.DoLog(
                            "DipHandlingInfo(ProxyBizTypes.DippingMode? objMode,int? nDwellTime,bool? bInspectAfterDipping,int? nFluxThickness,ProxyBiz.ProcessMaterial objAssignedFluxMaterial,bool? bCustomDippingCreepDistanceSettings,double? dCreepDistanceZ,bool? bUseStandardForce,bool? bUseLowForce,double? dForce,int? nAxisTravelSpeedDownPercentage,int? nAxisTravelSpeedUpPercentage, ProxyArch.Session session): Got exception!",
                            Logger.LogLevel.Error, objException);
                        throw;
                    }
                }
                // Committed even when the retry loop ended without a successful call.
                objTransactionScope.Commit();
            }

        }

        #region ISerializable Members

        /// <summary>
        /// Runs as the IDeserializationCallback once the object graph has been rebuilt. It binds
        /// this object to the session reserved for deserialization, re-registers resource objects
        /// in the static cache and restores parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            
            // Runs before the cache step, which reads _session.
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);


            // Only resource objects go back into the static non-server cache. The cache key is the
            // OID restored by serialization.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }


            // Parent links are restored last, after the session binding and caching.
            SetParentsAfterDeserialization();
        }
        /// <summary>
        /// Obsolete parameterless creation. It asks the service for a new object through Create,
        /// with no initial values, and loads the result. Unlike the valued constructors it opens no
        /// TransactionScope.
        /// </summary>
        [ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use DipHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DipHandlingInfo()
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo()");
            }

            #endregion

            // Same retry pattern as the other service calls. Without a success the loop ends with
            // nothing loaded, and the fields keep their initializers.
            int nRetryAttempt = 0;
            while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // Create sends no values, so every field comes from the data the service
                        // returns.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException objException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException objSocketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                }
                catch (Exception objException)
                {
                    // Non-communication failures propagate to the caller of the constructor, so no
                    // instance is produced.
                    Logger.DoLog("DipHandlingInfo(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
        }

        /// <summary>
        /// Session-bound parameterless creation. It uses the same retry loop and no transaction
        /// scope. Its debug text matches the obsolete one, so the log cannot tell the two apart.
        /// </summary>
        public DipHandlingInfo(Session session) : base(session)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo()");
            }

            #endregion

            int nRetryAttempt = 0;
            while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // The returned contract goes through LoadData, which registers the object
                        // under the service's OID.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException objException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException objSocketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
        }
        /// <summary>
        /// Wraps data the service has already delivered for a child of parent. The parent is set
        /// before LoadData, and the object joins the parent's sub-object cache only after its OID
        /// and fields are in place.
        /// </summary>
        internal DipHandlingInfo(DataContractBiz.DipHandlingInfo data, 
            IObject parent, 
            Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but for an object reached through an association. _aid
        /// is stored after LoadData and is later sent by OnUpdatedAssociation. SetParent receives
        /// false here, where the plain data constructor passes true.
        /// </summary>
        internal DipHandlingInfo(DataContractBiz.DipHandlingInfo data, 
            IObject parent, 
            AssociationId aid, 
            Session session) : base(session)
        {
            // Parent first, then data, then the association id, then the cache. The cache
            // registration comes last, so it sees the loaded OID.
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the object from a create notification instead of a data contract. LoadData never
        /// runs, the object type is set explicitly, and any update packets inside the notification
        /// are applied through ProcessUpdateNotification.
        /// </summary>
        internal DipHandlingInfo(IObject parent, 
            NotificationCreateSubObject notificationCreate, 
            Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.DipHandlingInfo);


            // A create notification may carry no update part. In that case every field keeps its
            // initializer default.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Flagged as loaded even though LoadData did not run. For a resource object this makes
            // any later LoadData call return at its first check.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Association placeholder built without any data. The fields keep their initializers
        /// (NoDipping, flux thickness 100, force 2, both speeds 100), the coupler stays unset, and
        /// the object is still flagged as loaded.
        /// </summary>
        internal DipHandlingInfo(IObject parent, 
            AssociationId aid, 
            Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.DipHandlingInfo);
            // The association id is kept so that OnUpdatedAssociation can send it to the service
            // later.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        /// <summary>
        /// Type-checked entry point for loading through the base class. Data of any other contract
        /// type is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(DataContractBaseClasses.ObjectBase data)
        {
            var specificData = data as DataContractBiz.DipHandlingInfo;
            if (specificData != null)
            {
                LoadData(specificData);
            }
        }

        /// <summary>
        /// Copies one data contract into the fields while holding LockObject. A resource object
        /// that is already loaded is left untouched, which also makes Reload a no-op for such
        /// objects.
        /// </summary>
        internal void LoadData(DataContractBiz.DipHandlingInfo data)
        {
            lock (LockObject)
            {
                // This check runs inside the lock, so two concurrent loads of the same resource
                // object cannot both pass it.
                if (IsLoaded && IsResourceObject) return;

                #region Entering Method

                // Logged on every load, whether debug logging is on or not.
                Logger.DoLog("Loading DipHandlingInfo with OID: {0}", data.OID);

                #endregion

                // to ensure that no one gets the wrong values, we set the IsLoaded flag to false before changing the OID
                IsLoaded = false;

                //
                // ServerID support
                //
                if (data.OID < 0)
                {
                    // A negative OID is a temporary id. If the session has mapped it, the contract
                    // itself is rewritten, so base.LoadData below sees the mapped value too.
                    // Example: data.OID -7 with MapOids[-7] = 4120 loads as 4120, while an
                    // unmapped -7 stays -7.
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
    
                }

                // Set before the fields are copied, so the cache registrations below use the final
                // OID.
                SetOid(data.OID);

                // load fields
                _fieldMode = (DippingMode) data.Mode_Int;
                _fieldDwellTime = data.DwellTime;
                _fieldInspectAfterDipping = data.InspectAfterDipping;
                _fieldFluxThickness = data.FluxThickness;

                // The creep settings, force setting, force and speeds are copied one to one. No
                // field is derived from another here.
                _fieldCustomDippingCreepDistanceSettings = data.CustomDippingCreepDistanceSettings;
                _fieldCreepDistanceZ = data.CreepDistanceZ;
                // Both enums, this one and Mode above, are cast from their int form without
                // validation. An undefined number from the service is stored as it is.
                _fieldDippingForceSetting = (PlacementForceSetting) data.DippingForceSetting_Int;
                _fieldForce = data.Force;
                _fieldAxisTravelSpeedDownPercentage = data.AxisTravelSpeedDownPercentage;
                _fieldAxisTravelSpeedUpPercentage = data.AxisTravelSpeedUpPercentage;
                // Entered into the newly-created non-server cache under the possibly remapped OID
                // before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base part of the contract is loaded after this class's fields and before the
                // material reference.
                base.LoadData(data);

  
                // Only the material OID is kept. Clearing the cached instance forces the next
                // access to resolve a material for this OID, so an instance from an earlier load
                // is never returned.
                _fieldAssignedFluxMaterialId.SetOID(data.AssignedFluxMaterial, SessionInstance);
                _fieldAssignedFluxMaterial = null;

                #region Cache static data

                // Resource objects are additionally kept in the static non-server cache, and
                // LoadData will not overwrite them again.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                #endregion

                UpdateObjectType(ObjectType.DipHandlingInfo);

                // The completion hook runs while IsLoaded is still false and the lock is held.
                OnLoadDataComplete(data);

                // Set last, after the cache registrations and the hook, so a true IsLoaded means
                // the whole load has finished.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the current data for this object from the service and passes it through
        /// LoadData. The object is identified by OID, ParentId and ServerObjectId. No transaction
        /// scope is opened because nothing changes on the server.
        /// </summary>
        public override void Reload()
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo.Reload()");
            }

            #endregion

            int nRetryAttempt = 0;
            while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // All three ids are needed to identify the object on the service side,
                        // because it is reached through its parent and its server object.
                        DataContractBiz.DipHandlingInfo objData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                 
                        // For a resource object that is already loaded, LoadData returns at once
                        // and the fetched data is discarded.
                        LoadData(objData);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException objException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException objSocketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo.Reload(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
        }


        #region public properties

        /// <summary>
        /// The getter returns the cached field without a service call. The setter writes to the
        /// service first and updates the cache only after that call succeeds.
        /// </summary>
        [DefaultValue(DippingMode.NoDipping)]
        [Documentation("DM_NO_DIPPING = 0, DM_DIPPING_VISION, DM_VISION_DIPPING")]
        [Model(true)]
        public DippingMode Mode
        {
            get
            {
                // time critical?
                return _fieldMode;
            }
            set
            {
                // Setting the current value again sends nothing and records no rollback entry.
                if (_fieldMode.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                // The scope groups the service write with the rollback record. Commit happens only
                // if no exception leaves the loop.
                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Sent as its int value. If this call throws, neither the rollback
                                // entry nor the field change happens.
                                GetChannel().set_Mode_Int(OID, ParentId, ServerObjectId, (Int32) value);
                                // Must come before the assignment. RollbackManager needs the old
                                // value, which is lost once the field is overwritten.
                                RollbackManager.Set(_fieldMode, PropertyId.DipHandlingInfo_Mode, this);
                                // The cache changes only after the service accepted the value, so
                                // a failed call leaves the old value visible.
                                _fieldMode = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:ProxyBizTypes.DippingMode Mode: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    // Also committed when the retry loop ran out without a successful call; in
                    // that case the field still holds the old value.
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The attributes document a range of 0 to 100000 ms, but the setter forwards any int,
        /// negative values included, to the service.
        /// </summary>
        [RangeValue(0, 100000)]
        [DefaultValue(0)]
        [Documentation("Time in ms how long the Component has to remain in the Dip-Medium")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int DwellTime
        {
            // A read never contacts the service. The value is only as fresh as the last load,
            // update packet or local set.
            get
            {
                // time critical?
                return _fieldDwellTime;
            }
            set
            {
                // integer properties can be set without restrictions
                if (_fieldDwellTime.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                // One scope per property write, so each change is committed on its own.
                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // The ids plus the plain int value are all the service receives.
                                GetChannel().set_DwellTime(OID, ParentId, ServerObjectId, value);
                                // The old dwell time is recorded before it is replaced, so an undo
                                // through RollbackManager can restore it.
                                RollbackManager.Set(_fieldDwellTime, PropertyId.DipHandlingInfo_DwellTime, this);
                                _fieldDwellTime = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:int DwellTime: Got exception!", Logger.LogLevel.Error, objException);
                            // Failures other than communication or socket errors leave the field
                            // unchanged and reach the caller.
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Cached boolean property. The setter follows the same write-then-record-then-store order
        /// as the other cached properties.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Determine if the coverage of component shape by the dip flux medium should be checked by the vision system. This requires SIPLACE Vision V35.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool InspectAfterDipping
        {
            get
            {
                // time critical?
                return _fieldInspectAfterDipping;
            }
            set
            {
                // boolean properties can be set without restrictions
                if (_fieldInspectAfterDipping.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                // The scope is created only after the equality check, so an unchanged value opens
                // no transaction.
                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // The boolean is sent as it is. The field changes only if this
                                // call returns normally.
                                GetChannel().set_InspectAfterDipping(OID, ParentId, ServerObjectId, value);
                                // The previous flag goes to RollbackManager under the
                                // InspectAfterDipping property id, which Undo uses to find this
                                // field again.
                                RollbackManager.Set(_fieldInspectAfterDipping, PropertyId.DipHandlingInfo_InspectAfterDipping, this);
                                _fieldInspectAfterDipping = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:bool InspectAfterDipping: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Flux thickness is a plain int without a RangeValue. The getter serves the cached value,
        /// 100 until data arrives.
        /// </summary>
        [DefaultValue(100)]
        [Documentation("Flux thickness specifies, at which level the component has to be dipped. The parameter is used by the optimizer, to bind a component to a specific Dipping unit, which is configured with this level.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int FluxThickness
        {
            get
            {
                // time critical?
                return _fieldFluxThickness;
            }
            set
            {
                // integer properties can be set without restrictions
                if (_fieldFluxThickness.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Forwarded without validation, so the service decides whether the
                                // value is acceptable.
                                GetChannel().set_FluxThickness(OID, ParentId, ServerObjectId, value);
                                // The rollback entry stores the thickness that was in effect
                                // before the change.
                                RollbackManager.Set(_fieldFluxThickness, PropertyId.DipHandlingInfo_FluxThickness, this);
                                _fieldFluxThickness = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:int FluxThickness: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Reference property backed by two fields: the coupler, which holds the OID, and a cached
        /// ProcessMaterial that is resolved on first read.
        /// </summary>
        [Documentation("The dip flux material, which has to be used when the component is processed.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue((String) null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public ProcessMaterial AssignedFluxMaterial
        {
            get
            {
                try
                {
                    // Resolution happens only when nothing is cached and the coupler holds an OID.
                    // The result is cached, so later reads reuse the same instance until LoadData,
                    // the setter, an update packet or Undo replaces it.
                    if (_fieldAssignedFluxMaterial == null)
                    {
                        if (_fieldAssignedFluxMaterialId.IsLoaded)
                        {
                            // ObjectInstanceHelper returns an existing instance for the coupler's
                            // OID or creates one in this session.
                            _fieldAssignedFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldAssignedFluxMaterialId);
                        }
                    }
                    // Null when the coupler is not loaded, which includes the case of no assigned
                    // material.
                    return _fieldAssignedFluxMaterial;
                }
                catch (Exception objException)
                {
                    // Resolution failures are logged and rethrown rather than turned into a null
                    // result.
                    Logger.DoLog("DipHandlingInfo:ProxyBiz.ProcessMaterial AssignedFluxMaterial: Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
            set
            {
                // The call is skipped when the cached material already equals value, or when
                // nothing is assigned and null is requested. If a material is assigned but not yet
                // resolved, even setting the same material again goes to the service.
                if (
                    ((_fieldAssignedFluxMaterial != null) && _fieldAssignedFluxMaterial.Equals(value)) ||
                    (!_fieldAssignedFluxMaterialId.IsLoaded && (value == null))) return;



                // Checked before any service call, so a rejected value opens no transaction.
                ValidateObjectSessionInstances(value);


                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // A material is sent by OID through the Ref operation. Clearing
                                // uses a separate operation that passes null.
                                if (value != null)
                                {
                                    // The service is updated before any local field is touched, so
                                    // a failure here leaves the coupler and the cache as they
                                    // were.
                                    GetChannel().set_AssignedFluxMaterialRef(OID, ParentId, ServerObjectId, value.OID);
                                    // Reads through the getter so the old material is resolved
                                    // while the coupler still holds the old OID. This resolved
                                    // instance is what the rollback entry receives.
                                    _fieldAssignedFluxMaterial = AssignedFluxMaterial;
                                    // The coupler is pointed at the new OID only after the old
                                    // material has been captured above.
                                    _fieldAssignedFluxMaterialId.SetOID(value.OID, SessionInstance);
                                    // The recorded value is the old material object, or null if
                                    // none was assigned, not an OID.
                                    RollbackManager.Set(_fieldAssignedFluxMaterial, PropertyId.DipHandlingInfo_AssignedFluxMaterialRef, this);
                                    // Caches the caller's instance directly, so the next read does
                                    // not resolve it again.
                                    _fieldAssignedFluxMaterial = value;
                                }
                                else
                                {
                                    GetChannel().set_AssignedFluxMaterial(OID, ParentId, ServerObjectId, null);
                                    // The old material is captured through the getter here as
                                    // well, before the coupler is cleared.
                                    _fieldAssignedFluxMaterial = AssignedFluxMaterial;
                                    // OID 0 is the coupler value for no material, both here and in
                                    // Undo.
                                    _fieldAssignedFluxMaterialId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(_fieldAssignedFluxMaterial, PropertyId.DipHandlingInfo_AssignedFluxMaterialRef, this);
                                    // With the coupler cleared and the cache null, later reads
                                    // return null without trying to resolve anything.
                                    _fieldAssignedFluxMaterial = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:ProxyBiz.ProcessMaterial AssignedFluxMaterial: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Cached boolean. It is written independently of CreepDistanceZ; no call here ties the two
        /// together.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Defines if custom settings for the creed distance while dipping are used.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool CustomDippingCreepDistanceSettings
        {
            get
            {
                // time critical?
                return _fieldCustomDippingCreepDistanceSettings;
            }
            set
            {
                // boolean properties can be set without restrictions
                if (_fieldCustomDippingCreepDistanceSettings.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Only this flag is sent. The creep distance is not resent when
                                // the flag changes.
                                GetChannel().set_CustomDippingCreepDistanceSettings(OID, ParentId, ServerObjectId, value);
                                // The rollback entry holds the old flag so Undo can swap it back.
                                RollbackManager.Set(_fieldCustomDippingCreepDistanceSettings, PropertyId.DipHandlingInfo_CustomDippingCreepDistanceSettings, this);
                                _fieldCustomDippingCreepDistanceSettings = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:bool CustomDippingCreepDistanceSettings: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// The range of 0 to 40 is documentation only. Double Equals treats two NaN values as
        /// equal, so assigning NaN a second time sends nothing.
        /// </summary>
        [RangeValue(0, 40)]
        [DefaultValue(0)]
        [Documentation("In the placement process, the value determines the distance, which the placement head will creep before the component is expected to touch the surface of the dipping unit. The attribute takes only affect on stations running station software 709 and higher. On other stations this will be ignored.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CreepDistanceZ
        {
            get
            {
                // time critical?
                return _fieldCreepDistanceZ;
            }
            set
            {
                // double properties can be set without restrictions
                if (_fieldCreepDistanceZ.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // The double goes to the service unrounded.
                                GetChannel().set_CreepDistanceZ(OID, ParentId, ServerObjectId, value);
                                // The old distance is captured before the overwrite, so undo
                                // restores the exact previous double.
                                RollbackManager.Set(_fieldCreepDistanceZ, PropertyId.DipHandlingInfo_CreepDistanceZ, this);
                                _fieldCreepDistanceZ = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:double CreepDistanceZ: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Enum property whose cached value is also written by LoadData from
        /// DippingForceSetting_Int. The UseStandardForce and UseLowForce setters do not refresh it.
        /// </summary>
        [DefaultValue(PlacementForceSetting.Standard)]
        [Documentation("Special settings for the force, which is applied while dipping.")]
        [Model(true)]
        public PlacementForceSetting DippingForceSetting
        {
            get
            {
                // time critical?
                return _fieldDippingForceSetting;
            }
            set
            {
                if (_fieldDippingForceSetting.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Sent as an int like Mode. The field is updated only after the
                                // service call succeeds.
                                GetChannel().set_DippingForceSetting_Int(OID, ParentId, ServerObjectId, (Int32) value);
                                // The old enum value is recorded; in Undo it goes through the
                                // SetEnum branch rather than SetPrimitive.
                                RollbackManager.Set(_fieldDippingForceSetting, PropertyId.DipHandlingInfo_DippingForceSetting, this);
                                _fieldDippingForceSetting = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:ProxyBizTypes.PlacementForceSetting DippingForceSetting: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Not cached. Every read is a round trip to the service, and every write goes straight to
        /// it, with no rollback entry.
        /// </summary>
        [Documentation("Method for compatibility reasons only: sets the dipping force to low force (1N) in case it is less than 2N")]
        [Model(false)]
        public bool UseLowForce
        {
            get
            {
                // Stays false if the loop runs out of attempts without a successful call, so false
                // can mean either a real false or no answer.
                bool bResult = false;
                int nRetryAttempt = 0;
                while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // The value is read live from the service using the same three ids as
                            // the setters.
                            bResult = GetChannel().get_UseLowForce(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException objException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException objSocketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                    }
                    catch (Exception objException)
                    {
                        Logger.DoLog("DipHandlingInfo:bool UseLowForce: Got exception!", Logger.LogLevel.Error, objException);
                        throw;
                    }
                }
                return bResult;
            }
            set
            {
                // Unlike the cached setters there is no equality check and no rollback entry, so
                // the value is always sent.
                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // The local force fields are not changed here. They change only
                                // through LoadData, update packets, Undo or their own setters.
                                GetChannel().set_UseLowForce(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:bool UseLowForce: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    // The commit covers only the service write, since no rollback entry was
                    // recorded for this property.
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Cached force value. The service may derive it from the standard-force flag; this class
        /// only mirrors whatever it last received or set.
        /// </summary>
        [RangeValue(1, 10)]
        [DefaultValue(2)]
        [Documentation("Force which is used when the component is dipped in the flux. In case UseStandardForce is set to true this property will return 2.0 N.")]
        [Model(true)]
        public double Force
        {
            get
            {
                // time critical?
                return _fieldForce;
            }
            set
            {
                // double properties can be set without restrictions
                if (_fieldForce.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // The range of 1 to 10 is not enforced here, so any double is
                                // sent.
                                GetChannel().set_Force(OID, ParentId, ServerObjectId, value);
                                // The old force is recorded so that RollbackManager or Undo can
                                // restore it locally.
                                RollbackManager.Set(_fieldForce, PropertyId.DipHandlingInfo_Force, this);
                                _fieldForce = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:double Force: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Speed percentage for the downward move, documented as 1 to 100. The setter does not
        /// enforce this, so a value such as 0 or 150 is still sent.
        /// </summary>
        [RangeValue(1, 100)]
        [DefaultValue(100)]
        [Documentation("Can be used to reduce the speed of the axis when dipping while moving down towards the dipping surface.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int AxisTravelSpeedDownPercentage
        {
            get
            {
                // time critical?
                return _fieldAxisTravelSpeedDownPercentage;
            }
            set
            {
                // integer properties can be set without restrictions
                if (_fieldAxisTravelSpeedDownPercentage.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // On success the field takes the new percentage, and the old one
                                // goes to the rollback entry first.
                                GetChannel().set_AxisTravelSpeedDownPercentage(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldAxisTravelSpeedDownPercentage, PropertyId.DipHandlingInfo_AxisTravelSpeedDownPercentage, this);
                                _fieldAxisTravelSpeedDownPercentage = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:int AxisTravelSpeedDownPercentage: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Upward-move counterpart of the property above, with the same caching and write order.
        /// </summary>
        [RangeValue(1, 100)]
        [DefaultValue(100)]
        [Documentation("Can be used to reduce the speed of the axis when dipping while moving up from the dipping surface.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int AxisTravelSpeedUpPercentage
        {
            get
            {
                // time critical?
                return _fieldAxisTravelSpeedUpPercentage;
            }
            set
            {
                // integer properties can be set without restrictions
                if (_fieldAxisTravelSpeedUpPercentage.Equals(value)) return;



                #region Entering Method

                #region Preconditions

                #endregion

                #endregion

                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Sent independently of the downward percentage, which keeps its
                                // own value.
                                GetChannel().set_AxisTravelSpeedUpPercentage(OID, ParentId, ServerObjectId, value);
                                // Recorded under its own property id, so undoing it does not touch
                                // the downward speed.
                                RollbackManager.Set(_fieldAxisTravelSpeedUpPercentage, PropertyId.DipHandlingInfo_AxisTravelSpeedUpPercentage, this);
                                _fieldAxisTravelSpeedUpPercentage = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:int AxisTravelSpeedUpPercentage: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        /// <summary>
        /// Live, uncached flag like UseLowForce. A read that never gets through returns false.
        /// </summary>
        [Documentation("Determines if the standard force is used for dipping the component")]
        [Model(false)]
        public bool UseStandardForce
        {
            get
            {
                bool bResult = false;
                int nRetryAttempt = 0;
                while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                        }
                        else
                        {
                            // Every read asks the service, so repeated reads in a loop each cost a
                            // round trip.
                            bResult = GetChannel().get_UseStandardForce(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException objException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException objSocketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                    }
                    catch (Exception objException)
                    {
                        Logger.DoLog("DipHandlingInfo:bool UseStandardForce: Got exception!", Logger.LogLevel.Error, objException);
                        throw;
                    }
                }
                return bResult;
            }
            set
            {
                using (TransactionScope objTransactionScope = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                            }
                            else
                            {
                                // Only the service changes. Force and DippingForceSetting keep
                                // their cached values until a load, an update packet or their own
                                // setters change them.
                                GetChannel().set_UseStandardForce(OID, ParentId, ServerObjectId, value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException objException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException objSocketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                        }
                        catch (Exception objException)
                        {
                            Logger.DoLog("DipHandlingInfo:bool UseStandardForce: Got exception!", Logger.LogLevel.Error, objException);
                            throw;
                        }
                    }
                    objTransactionScope.Commit();
                }
            }
        }

        #endregion public properties
        #region internal Properties

        #endregion internal Properties
        #region public methods

        #region protected methods

        /// <summary>
        /// Sends the current association id to the service as an int, with the same retry loop.
        /// There is no transaction scope and no local state change.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo.OnUpdatedAssociation()");
            }

            #endregion

            int nRetryAttempt = 0;
            while (nRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
                    }
                    else
                    {
                        // _aid is cast to int for the wire. For objects built without an
                        // association it holds whatever the base left in it.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException objException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException objSocketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, objSocketException, SessionInstance);
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
        }

        /// <summary>
        /// The class keeps no channel of its own. Every service call asks SessionManager again for
        /// the IDipHandlingInfo channel of the current session.
        /// </summary>
        IDipHandlingInfo GetChannel()
        {
            return SessionManager.GetChannel<IDipHandlingInfo>("IDipHandlingInfo", SessionInstance);
        }

        #endregion






        object IProxy.GetProxy()
        {
            // Exposes the same session channel that the properties use, fetched on each call.
            return GetChannel();
        }

        #endregion public methods

        #region IObjectBase Implementations

        // events

        // Methods

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            var associationID = (AssociationId)notificationCreate.AID_Int;
            
            // Create packets for sub-objects are handed entirely to the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The hook's result decides whether the delete was handled.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order they arrive, each with its own version passed to
            // SetVersionAndUpdate.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 nNewVersion = packet.Version;

                // The packet's int property id selects the field to update. Each NewValue is
                // unboxed to that field's type.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.DipHandlingInfo_Mode:
                        // Mode arrives as a boxed value and is unboxed to DippingMode.
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_Mode, nNewVersion, ref _fieldMode, (DippingMode) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_DwellTime:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_DwellTime, nNewVersion, ref _fieldDwellTime, (Int32) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_InspectAfterDipping:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_InspectAfterDipping, nNewVersion, ref _fieldInspectAfterDipping, (Boolean) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_FluxThickness:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_FluxThickness, nNewVersion, ref _fieldFluxThickness, (Int32) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_AssignedFluxMaterialRef:
                        // The reference packet carries the new material OID as an Int32. It is
                        // applied to both the cached material and its coupler.
                        SetVersionAndUpdateReference(PropertyId.DipHandlingInfo_AssignedFluxMaterialRef, nNewVersion, ref _fieldAssignedFluxMaterial,_fieldAssignedFluxMaterialId, (Int32)packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_CustomDippingCreepDistanceSettings:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_CustomDippingCreepDistanceSettings, nNewVersion, ref _fieldCustomDippingCreepDistanceSettings, (Boolean) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_CreepDistanceZ:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_CreepDistanceZ, nNewVersion, ref _fieldCreepDistanceZ, (Double) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_DippingForceSetting:
                        // The force setting is unboxed to PlacementForceSetting, mirroring the
                        // Mode case.
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_DippingForceSetting, nNewVersion, ref _fieldDippingForceSetting, (PlacementForceSetting) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_Force:
                        // Updates to the cached force go through the same versioned update as the
                        // primitive fields.
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_Force, nNewVersion, ref _fieldForce, (Double) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_AxisTravelSpeedDownPercentage:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_AxisTravelSpeedDownPercentage, nNewVersion, ref _fieldAxisTravelSpeedDownPercentage, (Int32) packet.NewValue);
                        break;
                    case PropertyId.DipHandlingInfo_AxisTravelSpeedUpPercentage:
                        SetVersionAndUpdate(PropertyId.DipHandlingInfo_AxisTravelSpeedUpPercentage, nNewVersion, ref _fieldAxisTravelSpeedUpPercentage, (Int32) packet.NewValue);
                        break;

                    // Property ids this class does not handle go to the custom hook instead of
                    // being dropped.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Shallow lookup. InternalFindObject matches this object's own OID or asks the custom
        /// hook; the assigned material is not searched.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo[{1}]:FindObject({0})", nOid, OID);
            }

            #endregion

            IObject objResult = null;
            try
            {
                try
                {
                    // The inner catch logs the failure and rethrows it to the caller.
                    objResult = InternalFindObject(nOid);
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo.FindObject(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
            finally
            {
                // Runs in finally, so the "did not find" line is written even when the lookup
                // threw.
                if (objResult != null)
                {
                    Logger.DoLog("DipHandlingInfo[{2}].FindObject({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DipHandlingInfo[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objResult;
        }

        /// <summary>
        /// Deep lookup that can resolve and search the assigned material. The logging mirrors
        /// FindObject.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            #endregion

            IObject objResult = null;
            try
            {
                try
                {
                    // Searching through the material may create its instance through
                    // ObjectInstanceHelper as a side effect.
                    objResult = InternalFindObjectDeep(nOid);
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
            finally
            {
                if (objResult != null)
                {
                    Logger.DoLog("DipHandlingInfo[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objResult.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DipHandlingInfo[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objResult;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,
            Int32 nHierarchyLevel,
            Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or traversal.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            #endregion

            try
            {
                
                // The entries are added to the caller's dictionary in place, so nothing is
                // returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
            finally
            {
                // Logs the dictionary's total count, which includes entries the caller added
                // before this call.
                Logger.DoLog("DipHandlingInfo[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            #region Entering Method



            // Null is rejected before the traversal starts, outside the try block, so it is not
            // logged as an error.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            #endregion
            try
            {
                
                InternalGetChildSubObjects(childObjects);
                
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            #endregion

            IObject objResult = null;
            try
            {
                try
                {
                    // The lookup compares the server id with the coupler's OID first, and only
                    // then asks the hook.
                    objResult = InternalFindServerObject(nServerObjectId);
                    
                }
                catch (Exception objException)
                {
                    Logger.DoLog("DipHandlingInfo.FindServerObject(): Got exception!", Logger.LogLevel.Error, objException);
                    throw;
                }
            }
            finally
            {
                if (objResult != null)
                {
                    Logger.DoLog("DipHandlingInfo[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objResult.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DipHandlingInfo[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objResult;
        }

        /// <summary>
        /// Wraps InternalIsReferencedInHierarchy with logging. The finally block always logs the
        /// result, false if an exception occurred.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            #region Entering Method

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DipHandlingInfo[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            #endregion

            Boolean bResult = false;

            try
            {
                
                bResult = InternalIsReferencedInHierarchy(nOid);
                
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
            finally
            {
                Logger.DoLog("DipHandlingInfo[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
            }

            return bResult;
        }

        #endregion
        #region IUndo Members

        /// <summary>
        /// Reverts one property locally, using the first UndoProperty of the operation. No service
        /// call is made, and the value displaced by the swap is written back into that
        /// UndoProperty.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only index 0 is read. Any further entries in the operation are not handled here.
            UndoProperty up = operation[0];
            PropertyId undoPropertyId = up.Id;
            object undoValue = up.Value;
            switch (undoPropertyId)
            {
                case PropertyId.DipHandlingInfo_Mode:
                    // Logs the current and the restored value before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMode + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldMode;
                        _fieldMode = (DippingMode) undoValue;
                        // After the swap, undoValue holds the value that was current before the
                        // undo.
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_DwellTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDwellTime + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldDwellTime;
                        // The stored value must be a boxed Int32, because the unboxing cast
                        // requires the exact type.
                        _fieldDwellTime = (Int32) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_InspectAfterDipping:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldInspectAfterDipping.ToString() + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldInspectAfterDipping;
                        _fieldInspectAfterDipping = (Boolean) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_FluxThickness:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldFluxThickness + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldFluxThickness;
                        _fieldFluxThickness = (Int32) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_AssignedFluxMaterialRef:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldAssignedFluxMaterial + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetReference
                    {
                        object value = _fieldAssignedFluxMaterial;
                        // The stored value must be a ProcessMaterial or null. The coupler is
                        // re-pointed to match, with 0 for none, so the getter and the find methods
                        // agree with the restored reference.
                        _fieldAssignedFluxMaterial = (ProcessMaterial) undoValue;
                        if (_fieldAssignedFluxMaterial != null)
                        {
                            _fieldAssignedFluxMaterialId.SetOID(_fieldAssignedFluxMaterial.OID, SessionInstance);
                        }
                        else
                        {
                            _fieldAssignedFluxMaterialId.SetOID(0, SessionInstance);
                        }
                        undoValue = value;
                    }
                    #endregion SetReference
                    break;
                case PropertyId.DipHandlingInfo_CustomDippingCreepDistanceSettings:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCustomDippingCreepDistanceSettings.ToString() + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldCustomDippingCreepDistanceSettings;
                        _fieldCustomDippingCreepDistanceSettings = (Boolean) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_CreepDistanceZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCreepDistanceZ + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldCreepDistanceZ;
                        _fieldCreepDistanceZ = (Double) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_DippingForceSetting:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDippingForceSetting + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetEnum
                    {
                        object value = _fieldDippingForceSetting;
                        // The enum swap works like the primitive cases; only the cast differs.
                        _fieldDippingForceSetting = (PlacementForceSetting) undoValue;
                        undoValue = value;
                    }
                    #endregion SetEnum
                    break;
                case PropertyId.DipHandlingInfo_Force:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldForce + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldForce;
                        // A boxed double is expected here, the type that the Force setter records.
                        _fieldForce = (Double) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_AxisTravelSpeedDownPercentage:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldAxisTravelSpeedDownPercentage + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldAxisTravelSpeedDownPercentage;
                        _fieldAxisTravelSpeedDownPercentage = (Int32) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                case PropertyId.DipHandlingInfo_AxisTravelSpeedUpPercentage:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldAxisTravelSpeedUpPercentage + "] Orig Value = [" + undoValue + "].", "Undo");
                    #region SetPrimitive
                    {
                        object value = _fieldAxisTravelSpeedUpPercentage;
                        _fieldAxisTravelSpeedUpPercentage = (Int32) undoValue;
                        undoValue = value;
                    }
                    #endregion SetPrimitive
                    break;
                default:
                    // Unknown ids go to OnCustomUndo, and its return value becomes the new stored
                    // value.
                    undoValue = OnCustomUndo(undoPropertyId, undoValue);
                    break;
            }
            // Writing the displaced value back lets the same operation be applied again as a redo.
            // Example: DwellTime 500 with a stored value of 200 becomes 200, and the stored value
            // becomes 500; a second call restores 500.
            up.Value = undoValue;
        }

        #endregion
        #region InternalFindObject Members

        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // A match on this object's own OID ends the search before the hook is asked.
                if (OID == nOid)
                {
                    return this;
                }

                IObject objResult = null;

                objResult = OnInternalFindObject(nOid);
                
                return objResult;
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalFindObject(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        /// <summary>
        /// Unlike the shallow search, this resolves the material from the coupler when needed and
        /// searches inside it before testing the material's own OID.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject objResult = null;
                if (OID == nOid)
                {
                    return this;
                }
                #region FindObjectDeep 0-N

                // Resolution here has the same effect as reading AssignedFluxMaterial: the
                // instance is cached for later use.
                if ((_fieldAssignedFluxMaterial == null) && _fieldAssignedFluxMaterialId.IsLoaded)
                {
                    _fieldAssignedFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldAssignedFluxMaterialId);
                }
                if (_fieldAssignedFluxMaterial != null)
                {
                    objResult = _fieldAssignedFluxMaterial.InternalFindObjectDeep(nOid);
                    if (objResult != null)
                    {
                        return objResult;
                    }
                    // Checked after the material's own deep search, which is therefore asked
                    // first.
                    if (_fieldAssignedFluxMaterial.OID == nOid)
                    {
                        return _fieldAssignedFluxMaterial;
                    }
                }

                #endregion FindObjectDeep 0-N

                // The hook is asked only when neither this object nor the material matched.
                objResult = OnInternalFindObjectDeep(nOid);
                
                return objResult;
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        /// <summary>
        /// Compares the coupler's OID with the server id, so the material need not be cached. Only
        /// a match triggers resolution.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject objResult = null;

                if (_fieldAssignedFluxMaterialId.IsLoaded && (_fieldAssignedFluxMaterialId.OID == nServerObjectId))
                {
                    if (_fieldAssignedFluxMaterial == null)
                    {
                        _fieldAssignedFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldAssignedFluxMaterialId);
                    }
                    // Logs the type of the resolved material before returning it.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldAssignedFluxMaterial.ObjectType);
                    return _fieldAssignedFluxMaterial;
                }

                // No match on the material means the custom hook decides the result.
                objResult = OnInternalFindServerObject(nServerObjectId);
                
                return objResult;
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        #endregion

        #region InternalGetChildServerObjects Members

        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded,
            Int32 nHierarchyLevel,
            Dictionary<ServerObjectBase, Int32> dictServerObjects)
        {
            try
            {
                // Children are recorded one level below the caller. Called with level 0, the
                // material is added with level 1 and searched with level 1.
                nHierarchyLevel++;


                // With bOnlyIncludeLoaded the material counts only if an instance is already
                // cached; otherwise it is resolved first.
                if (!bOnlyIncludeLoaded)
                {
                    if ((_fieldAssignedFluxMaterial == null) && _fieldAssignedFluxMaterialId.IsLoaded)
                    {
                        _fieldAssignedFluxMaterial = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldAssignedFluxMaterialId);
                    }
                }

                // Only a material that reports itself as a server object is added and walked.
                if ((_fieldAssignedFluxMaterial != null) && (_fieldAssignedFluxMaterial.IsServerObject))
                {
                    // An object already in the dictionary keeps the level it was first added with,
                    // but its children are still walked.
                    if(!dictServerObjects.ContainsKey(_fieldAssignedFluxMaterial))
                    {
                        dictServerObjects.Add(_fieldAssignedFluxMaterial, nHierarchyLevel);
                    }
                    _fieldAssignedFluxMaterial.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                // The hook sees the incremented level, the same one given to the material.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        #endregion

        #region InternalInternalGetChildSubObjects Members

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Adds this object itself. The material is not added here; the hook may add
                // further entries.
                childObjects.Add(this);
                

                OnInternalGetChildSubObjects(childObjects);
                
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        #endregion

        #region InternalIsReferencedInHierarchy Members

        /// <summary>
        /// Checks only a material that is already cached. Unlike the deep find it never resolves
        /// one from the coupler, so an unresolved material is not searched.
        /// </summary>
        public override Boolean InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldAssignedFluxMaterial != null)
                {
                    // The material's own hierarchy is searched before its OID is compared.
                    if (_fieldAssignedFluxMaterial.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (_fieldAssignedFluxMaterial.OID == nOid)
                    {
                        return true;
                    }
                }

                
                // Falls through to the hook when neither this object nor the cached material
                // matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception objException)
            {
                Logger.DoLog("DipHandlingInfo.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, objException);
                throw;
            }
        }

        #endregion
    }
}
