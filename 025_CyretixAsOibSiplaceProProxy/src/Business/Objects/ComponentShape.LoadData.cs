/*
 * Refreshes a ComponentShape proxy from a contract data object, all under the instance's lock. The
 * steps run in a fixed order. First comes an early exit for resource objects that are already
 * loaded, then OID remapping and registration in the session object cache. After that the enum and
 * scalar fields are copied and the base class load runs. Then each child object, dictionary and
 * list is reconciled against the incoming data, and the method ends with the type update and the
 * completion hook. Child proxies are reused in place when their OID and object type still match;
 * otherwise ObjectInstanceHelper supplies them, so object identities are resolved through the
 * session rather than built ad hoc. IsLoaded stays false from the start of a reload until the last
 * step.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    
    
    public sealed partial class ComponentShape : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IRestrictionObjectBase {
        
        /// <summary>
        /// Takes the contract object as received and may change it: a negative OID that has an
        /// entry in the session's OID map is overwritten on the data object itself before anything
        /// else reads it. Every field of this proxy, its child objects and its collections is
        /// replaced or reconciled from data. The only exception is an already loaded resource
        /// object, which returns early and keeps its state.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentShape data) {
            // The whole load holds LockObject, so other code that locks the same object waits
            // until the fields, children and collections are consistent again and IsLoaded has
            // been set back to true.
            lock (LockObject) {
                #region Logging
                /* Log the loading of the data to allow tracing the data flow */
                Logger.DoLog(
                    "Loading ComponentShape with OID: {0}",
                    data.OID);
                #endregion Logging
                
                /* no need to reload */
                if(IsLoaded && IsResourceObject) {
                    // A resource object that is already loaded keeps its current state. It returns
                    // before the OID mapping, the cache registration or any field is touched.
                    // Non-resource objects, and resource objects not yet loaded, always go through
                    // the full reload.
                    return;
                }
                // Cleared before the first field changes, so the object reports itself as not
                // loaded for the whole reload. If any later step throws, the flag stays false,
                // because it is only set to true after OnLoadDataComplete.
                IsLoaded = false;
                
                /* check if oid should be mapped to a different oid */
                if(data.OID < 0) {
                    // Only negative OIDs are looked up. For example, with a map entry -5 → 1234,
                    // data.OID becomes 1234, and SetOid, the cache registration and the log of
                    // later loads all use 1234. A negative OID without an entry is kept unchanged.
                    if(SessionInstance.MapOids.ContainsKey(data.OID)) {
                        // Writing the mapped value back into data means that base.LoadData and
                        // OnLoadDataComplete, which receive the same object later, also see the
                        // mapped OID.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // SetOid has to run before the cache call below, because AddNamedObject is keyed
                // by the OID property, not by data.OID. Reversing the two would register the
                // object under its previous id.
                SetOid(data.OID);
                /* add to object cache */
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                
                /* populate enumeration fields */
                _fieldPickupMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupMode)(data.PickupMode_Int);
                // These enum fields, like PickupMode above, are plain casts of the transported
                // integers. C# does not check that the integer names a defined member, so an
                // unexpected value is stored as an undefined enum value instead of failing the
                // load.
                _fieldVACSwitchMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VacuumSwitchMode)(data.VACSwitchMode_Int);
                _fieldTestModeBeforePlacement = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPresenceCheckMode)(data.TestModeBeforePlacement_Int);
                _fieldTestModeAfterPickup = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupComponentPresenceCheckMode)(data.TestModeAfterPickup_Int);
                // The VisionSystemType cast is written with global:: but resolves to the same
                // proxy Types namespace as the other enum casts.
                _fieldVisionCompatibility = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType)(data.VisionCompatibility_Int);
                _fieldSpecialPlacementProcess = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SpecialPlacementProcess)(data.SpecialPlacementProcess_Int);
                _fieldRequiredPrecisionClass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PrecisionClass)(data.RequiredPrecisionClass_Int);
                _fieldNozzleOrientation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Orientation90Degrees)(data.NozzleOrientation_Int);
                _fieldPlacementAccuracyStandardDeviation = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StandardDeviationClass)(data.PlacementAccuracyStandardDeviation_Int);
                // The last enum cast. All of these fields are written to the backing fields
                // directly, with no range or consistency checks.
                _fieldPlacementForceSetting = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PlacementForceSetting)(data.PlacementForceSetting_Int);
                
                /* populate fields */
                _fieldHandlingInfo = data.HandlingInfo;
                // The scalar values are copied one to one into the backing fields, overwriting
                // whatever the proxy held before, with no validation of ranges or units. Adding a
                // new persisted field to the shape needs a matching line here, or the proxy keeps
                // its old value after a reload.
                _fieldComponentsPerReel = data.ComponentsPerReel;
                _fieldBlastAirPlacement = data.BlastAirPlacement;
                _fieldPickupWaitingTime = data.PickupWaitingTime;
                _fieldBlastAirPutdown = data.BlastAirPutdown;
                _fieldPlaceWaitingTime = data.PlaceWaitingTime;
                _fieldThickness = data.Thickness;
                _fieldThicknessTolerance = data.ThicknessTolerance;
                _fieldRejectFeeder = data.RejectFeeder;
                _fieldStopAfterPickupError = data.StopAfterPickupError;
                _fieldDoInspection = data.DoInspection;
                _fieldDoFaceDownRecognition = data.DoFaceDownRecognition;
                // Weight, CustomMass and UseCustomMassDefinition are copied independently of each
                // other. No consistency between them is enforced during the load.
                _fieldWeight = data.Weight;
                _fieldVacuumLeackage = data.VacuumLeackage;
                _fieldSuppressLimitCheck = data.SuppressLimitCheck;
                _fieldCoplanarityTolerance = data.CoplanarityTolerance;
                _fieldDoNotReject3DCoplanarity = data.DoNotReject3DCoplanarity;
                _fieldCustomMass = data.CustomMass;
                _fieldUseCustomMassDefinition = data.UseCustomMassDefinition;
                _fieldCheckColinearity = data.CheckColinearity;
                _fieldCheckLeadLength = data.CheckLeadLength;
                _fieldCheckLeadWidth = data.CheckLeadWidth;
                _fieldPitch = data.Pitch;
                _fieldCreepDistanceZ = data.CreepDistanceZ;
                _fieldCheckForUprightPickedComponents = data.CheckForUprightPickedComponents;
                _fieldPickupWithLowForce = data.PickupWithLowForce;
                _fieldCompressionDistance = data.CompressionDistance;
                _fieldRequiresPin1Check = data.RequiresPin1Check;
                _fieldOffsetBarcodeFiducialX = data.OffsetBarcodeFiducialX;
                _fieldOffsetBarcodeFiducialY = data.OffsetBarcodeFiducialY;
                _fieldBarcodeFiducialAngle = data.BarcodeFiducialAngle;
                _fieldPlacementAccuracy = data.PlacementAccuracy;
                _fieldEnableOddShapedHandling = data.EnableOddShapedHandling;
                _fieldCheckBoardLockSnapIn = data.CheckBoardLockSnapIn;
                _fieldSnapInCheckZThreshold = data.SnapInCheckZThreshold;
                _fieldTouchlessPlacementZDistance = data.TouchlessPlacementZDistance;
                _fieldLRUNumber = data.LRUNumber;
                _fieldPickupForce = data.PickupForce;
                // This is the last scalar copy. base.LoadData runs right after it, so the base
                // class sees this class's own fields already refreshed but the child objects and
                // collections below still in their previous state.
                _fieldForce = data.Force;
                
                /* call base class method */
                base.LoadData(data);
                
                // A null DIPF in the data drops the reference. If the current child has the same
                // OID and the same object type, it is refreshed in place through its own LoadData,
                // so references to it held elsewhere stay valid. Otherwise GetOrCreateNonserver
                // supplies a proxy tied to this shape under the DIPF association id.
                if (data.DIPF != null) {
                    // Both the OID and the object type must match for an in-place reload. A child
                    // with the same OID but a different type code is replaced rather than loaded
                    // with data of another type.
                    if ((_fieldDIPF != null) 
                                && (_fieldDIPF.OID == data.DIPF.OID) 
                                && ((int)_fieldDIPF.ObjectType == data.DIPF.ObjectType_Int)) {
                        _fieldDIPF.LoadData(data.DIPF);
                    }
                    else {
                        _fieldDIPF = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DIPF, DIPF>(SessionInstance, data.DIPF, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spDIPF);
                    }
                }
                else {
                    _fieldDIPF = null;
                }
                
                // On the first load the reserve-type dictionary is built from the data. On later
                // loads it is reconciled against the data instead, so the proxy instance and its
                // attached handlers survive reloads. bDescending is a one-entry list holding
                // false, passed as it is to the proxy constructor.
                if (_fieldReserveTypes == null) {
                    /* Auto mode */
                    System.Collections.Generic.List<bool> bDescending = new System.Collections.Generic.List<bool>();
                    bDescending.Add(false);
                    
                    // A resource object gets a dictionary proxy without an association id and
                    // without change handlers. A non-resource object gets the
                    // ComponentShape_m_spReserveTypes association and the Adding, Removing and
                    // Clearing handlers.
                    if (IsResourceObject) {
                        _fieldReserveTypes = new DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType, FeederOffset>(SessionInstance, this, false, bDescending);
                    }
                    else {
                        _fieldReserveTypes = new DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType, FeederOffset>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spReserveTypes, false, bDescending);
                        _fieldReserveTypes.DictionaryAdding += OnReserveTypesAdding;
                        _fieldReserveTypes.DictionaryRemoving += OnReserveTypesRemoving;
                        _fieldReserveTypes.DictionaryClearing += OnReserveTypesClearing;
                    }
                    
                    // A null ReserveTypes on the first load leaves the new dictionary empty. An
                    // empty collection does the same.
                    if(data.ReserveTypes != null) {
                        foreach(var v in data.ReserveTypes) {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType cIKey = v.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType oIKey = null;
                            // The contract key is converted by its runtime type. LinearReserveType
                            // and TapeFixedReserveType go through GetOrCreateStatic and
                            // TrayReserveType through GetOrCreateServer. The same conversion
                            // appears again in the reconciliation branch below, so both must be
                            // kept in step.
                            if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType)(cIKey)));
                            }
                            else if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFixedReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType)(cIKey)));
                            }
                            else if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType)(cIKey)));
                            }
                            
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset cIValue = v.Value;
                            // The FeederOffset value is created with the dictionary proxy, not
                            // this shape, as its owner, under the same association id as the
                            // dictionary.
                            FeederOffset dcValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset, FeederOffset>(SessionInstance, cIValue, _fieldReserveTypes, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spReserveTypes);
                            // Reserve-type entries are added with -1 as their collection record.
                            // The comments dictionary below passes the record it receives from the
                            // data instead.
                            _fieldReserveTypes.AddInternal(oIKey, dcValue, -1);
                        }
                    }
                }
                else
                {
                    /* check if there is something to remove */
                    if(data.ReserveTypes != null) {
                        // The keys to remove are computed against the current content before any
                        // additions. This way, entries added by the loop below are not candidates
                        // for removal.
                        System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType> oToBeRemovedIKeys = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemoved<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType, FeederOffset>(ref _fieldReserveTypes, data.ReserveTypes);
                        
                        foreach(var v in data.ReserveTypes) {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType cIKey = v.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType oIKey = null;
                            if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType)(cIKey)));
                            }
                            else if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFixedReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType)(cIKey)));
                            }
                            else if (cIKey is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType) {
                                oIKey = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType)(cIKey)));
                            }
                            
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset cIValue = v.Value;
                            // A FeederOffset proxy is obtained for every incoming entry, even when
                            // its key is already present and the value is not used.
                            FeederOffset dcValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset, FeederOffset>(SessionInstance, cIValue, _fieldReserveTypes, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spReserveTypes);
                            // The match is decided by key alone. An existing key keeps its current
                            // FeederOffset value, and only keys that are missing are added.
                            if (!_fieldReserveTypes.ContainsKey(oIKey)) {
                                /* add new items */
                                _fieldReserveTypes.AddInternal(oIKey, dcValue, -1);
                            }
                            else {
                                /* MATCHING elements */
                                /* items stay */
                            }
                        }
                        
                        // Removals run after the additions, so keys that are present in the
                        // current dictionary but absent from the data are removed last.
                        foreach(var v in oToBeRemovedIKeys) {
                            _fieldReserveTypes.RemoveInternal(v);
                        }
                    }
                    else {
                        // On a reload, a null ReserveTypes empties the existing dictionary. On the
                        // first load, a null value merely leaves the new dictionary empty.
                        _fieldReserveTypes.ClearInternal();
                    }
                }
                
                if (data.NozzleCameraRel != null) {
                    if ((_fieldNozzleCameraRel != null) 
                                && (_fieldNozzleCameraRel.OID == data.NozzleCameraRel.OID) 
                                && ((int)_fieldNozzleCameraRel.ObjectType == data.NozzleCameraRel.ObjectType_Int)) {
                        _fieldNozzleCameraRel.LoadData(data.NozzleCameraRel);
                    }
                    else {
                        _fieldNozzleCameraRel = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleCameraRel, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleCameraRel>(SessionInstance, data.NozzleCameraRel, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spNozzleCameraRel);
                    }
                }
                else {
                    _fieldNozzleCameraRel = null;
                }
                
                if (data.MTCAccel != null) {
                    if ((_fieldMTCAccel != null) 
                                && (_fieldMTCAccel.OID == data.MTCAccel.OID) 
                                && ((int)_fieldMTCAccel.ObjectType == data.MTCAccel.ObjectType_Int)) {
                        _fieldMTCAccel.LoadData(data.MTCAccel);
                    }
                    else {
                        _fieldMTCAccel = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MTCAcceleration, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.MTCAcceleration>(SessionInstance, data.MTCAccel, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spMTCAccel);
                    }
                }
                else {
                    _fieldMTCAccel = null;
                }
                
                if (data.DipHandlingInfo != null) {
                    if ((_fieldDipHandlingInfo != null) 
                                && (_fieldDipHandlingInfo.OID == data.DipHandlingInfo.OID) 
                                && ((int)_fieldDipHandlingInfo.ObjectType == data.DipHandlingInfo.ObjectType_Int)) {
                        _fieldDipHandlingInfo.LoadData(data.DipHandlingInfo);
                    }
                    else {
                        _fieldDipHandlingInfo = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipHandlingInfo, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.DipHandlingInfo>(SessionInstance, data.DipHandlingInfo, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spDipHandlingInfo);
                    }
                }
                else {
                    _fieldDipHandlingInfo = null;
                }
                
                // The default reserve type is chosen by comparing the object type code with fixed
                // values, each paired with the class named in its branch. The checks are separate
                // ifs, but each tests a different value, so at most one runs. A code that matches
                // none of them leaves the field at its previous value.
                if (data.DefaultReserveType != null) {
                    if (data.DefaultReserveType.ObjectType_Int == 32) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType)(data.DefaultReserveType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType;
                    }
                    if (data.DefaultReserveType.ObjectType_Int == 35) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFixedReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType)(data.DefaultReserveType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType;
                    }
                    if (data.DefaultReserveType.ObjectType_Int == 22) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayReserveType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType)(data.DefaultReserveType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType;
                    }
                }
                else {
                    _fieldDefaultReserveType = null;
                }
                
                // The comments dictionary follows the same first-load or reconcile pattern as the
                // reserve types, with int keys and string values. As there, resource objects get
                // no association id and no handlers.
                if (_fieldComments == null) {
                    /* Auto mode */
                    System.Collections.Generic.List<bool> bDescending = new System.Collections.Generic.List<bool>();
                    bDescending.Add(false);
                    
                    if (IsResourceObject) {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, bDescending);
                    }
                    else {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spComments, false, bDescending);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    
                    // Each Comments_CR entry maps a key to a pair of collection record and text.
                    // For example, 3 → (17, "abc") adds key 3 with the text "abc" and record 17.
                    if(data.Comments_CR != null) {
                        foreach(var v in data.Comments_CR) {
                            int cIKey = v.Key;
                            int iKey = cIKey;
                            string cIValue = v.Value.Value;
                            int collectionRecord = v.Value.Key;
                            string valueOfDictionary = cIValue;
                            _fieldComments.AddInternal(iKey, valueOfDictionary, collectionRecord);
                        }
                    }
                }
                else
                {
                    /* check if there is something to remove */
                    if(data.Comments_CR != null) {
                        // The keys present in the current dictionary but absent from Comments_CR
                        // are gathered first. The loop below may still take keys out of this list.
                        System.Collections.Generic.List<int> oToBeRemovedIKeys = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                        
                        foreach(var v in data.Comments_CR) {
                            int cIKey = v.Key;
                            int iKey = cIKey;
                            string cIValue = v.Value.Value;
                            int cIkeyArray = v.Value.Key;
                            string valueOfDictionary = cIValue;
                            // An entry matches when its key and collection record are both
                            // present. The text is not compared. For example, if the dictionary
                            // holds 3 with record 17 and the data brings 3 with record 20, the old
                            // entry is removed and 3 is added with record 20.
                            if (!_fieldComments.ContainsCollectionRecord(iKey, cIkeyArray)) {
                                if (_fieldComments.ContainsKey(iKey)) {
                                    /* If the object changed the CIkey, remove the old object and the entry in the toBeRemoved collection. */
                                    _fieldComments.RemoveInternal(iKey);
                                    // The key is taken out of the removal list. Without this, the
                                    // final loop would delete the entry that was just re-added
                                    // under the new record.
                                    oToBeRemovedIKeys.Remove(iKey);
                                }
                                /* add new items */
                                _fieldComments.AddInternal(iKey, valueOfDictionary, cIkeyArray);
                            }
                            else {
                                /* MATCHING elements */
                                /* items stay */
                            }
                        }
                        
                        // Removals run after all additions, using the list built before the loop
                        // minus the keys whose records were replaced.
                        foreach(int i in oToBeRemovedIKeys) {
                            _fieldComments.RemoveInternal(i);
                        }
                    }
                    else {
                        // A null Comments_CR on reload clears every comment.
                        _fieldComments.ClearInternal();
                    }
                }
                
                if (data.GlueHandlingInfo != null) {
                    if ((_fieldGlueHandlingInfo != null) 
                                && (_fieldGlueHandlingInfo.OID == data.GlueHandlingInfo.OID) 
                                && ((int)_fieldGlueHandlingInfo.ObjectType == data.GlueHandlingInfo.ObjectType_Int)) {
                        _fieldGlueHandlingInfo.LoadData(data.GlueHandlingInfo);
                    }
                    else {
                        _fieldGlueHandlingInfo = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueHandlingInfo, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GlueHandlingInfo>(SessionInstance, data.GlueHandlingInfo, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spGlueHandlingInfo);
                    }
                }
                else {
                    _fieldGlueHandlingInfo = null;
                }
                
                // External links are an ordered list. The first load appends them in the order of
                // the data, with -1 as their record. Non-resource objects also get the Swapping
                // and Moving handlers, which the dictionaries do not have.
                if (_fieldExternalLinks == null) {
                    if (IsResourceObject) {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spExternalLinks, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }

                    if(data.ExternalLinks != null) {
                        foreach(var v in data.ExternalLinks) {
                            ExternalLink dcValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, v, _fieldExternalLinks, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spExternalLinks);
                            _fieldExternalLinks.AddInternal(dcValue, -1);
                        }
                    }
                }
                else
                {
                    /* check if overwrite is necessary */
                    if(data.ExternalLinks != null) {
                        // indexObjectMap pairs positions in data.ExternalLinks with existing link
                        // proxies. For example, with three incoming links and map keys {0, 2},
                        // positions 0 and 2 reload existing proxies, position 1 gets a proxy from
                        // GetOrCreateNonserver, and the array holds all three in the incoming
                        // order.
                        System.Collections.Generic.Dictionary<int, ExternalLink> indexObjectMap = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        System.Collections.Generic.List<ExternalLink> array = new System.Collections.Generic.List<ExternalLink>(data.ExternalLinks.Count);
                        // count is the position of the current item in data.ExternalLinks. It is
                        // advanced once per item, so it must stay in step with the order of the
                        // foreach.
                        int count = 0;
                        foreach(var v in data.ExternalLinks) {
                            ExternalLink dcValue = null;
                            if (indexObjectMap.ContainsKey(count)) {
                                dcValue = indexObjectMap[count];
                                // A matched link is reloaded in place, so the same proxy instance
                                // stays in the list with the new content.
                                dcValue.LoadData(v);
                            }
                            else {
                                dcValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, v, _fieldExternalLinks, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ComponentShape_m_spExternalLinks);
                            }
                            array.Add(dcValue);
                            count += 1;
                        }
                        
                        // SyncInternal receives the complete list in the incoming order. The list
                        // takes that order, instead of being edited entry by entry as the
                        // dictionaries are.
                        _fieldExternalLinks.SyncInternal(array);
                    }
                    else {
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                
                // The barcode fiducial type is kept only as an id. The object reference is set to
                // null so it no longer points to an object from the previous load.
                _fieldBarcodeFiducialTypeId.SetOID(data.BarcodeFiducialType, SessionInstance);
                _fieldBarcodeFiducialType = null;
                
                // The default feeder type uses the same code-to-class pattern as the default
                // reserve type, with five codes. MatrixTrayFeederType is resolved through
                // GetOrCreateServer and the others through GetOrCreateStatic. A code that matches
                // none of them leaves the previous value in place.
                if (data.DefaultFeederType != null) {
                    if (data.DefaultFeederType.ObjectType_Int == 39) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LinearFeederType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearFeederType)(data.DefaultFeederType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType;
                    }
                    if (data.DefaultFeederType.ObjectType_Int == 28) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.MatrixTrayFeederType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType)(data.DefaultFeederType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType;
                    }
                    if (data.DefaultFeederType.ObjectType_Int == 36) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeFeederType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFeederType)(data.DefaultFeederType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType;
                    }
                    if (data.DefaultFeederType.ObjectType_Int == 33) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrayFeederType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayFeederType)(data.DefaultFeederType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType;
                    }
                    if (data.DefaultFeederType.ObjectType_Int == 369) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProcessingFeederType>(SessionInstance, ((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProcessingFeederType)(data.DefaultFeederType))) as Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType;
                    }
                }
                else {
                    _fieldDefaultFeederType = null;
                }
                
                // The object type is set before OnLoadDataComplete runs, and IsLoaded becomes true
                // only after that hook returns. The hook therefore runs while the object still
                // reports itself as not loaded.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ComponentShape);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
    }
}
