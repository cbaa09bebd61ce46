/*
 * Copies a Component data-contract snapshot into this proxy object while holding the object's
 * lock. On the first load it builds the collection proxies; on later loads it reconciles them with
 * the incoming data. Scalar settings are copied straight across, then base.LoadData handles
 * inherited state. Next the barcodes, reserve types, comments and external links are created or
 * synchronised. Single references such as the default reserve and feeder types are resolved
 * through ObjectInstanceHelper from the object type each data item reports. IsLoaded is cleared at
 * the start and set only after OnLoadDataComplete, so a load that throws leaves it false.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

#endregion

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class Component : ServerObjectBase, IRestrictionObjectBase
    {
        /// <summary>
        /// Refreshes this component from data, and also writes to it: a negative OID that has a
        /// session mapping is rewritten on data itself before use. When called again for an already
        /// loaded object, it updates the existing collection proxies in place instead of replacing
        /// the fields, so references to those proxies held elsewhere still point at the live
        /// collections.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Component data)
        {
            // LockObject is read once into a local so that the instance passed to Monitor.Enter is
            // the same one released in the finally block, even if the property returned something
            // else later.
            object lockObject = LockObject;
            Monitor.Enter(lockObject);
            try
            {
                // The id is logged as received, before the negative-OID remapping below, so the
                // logged value can differ from the OID finally set.
                Logger.DoLog("Loading Component with OID: {0}", data.OID);
                // A resource object that is already loaded keeps its current state; the return
                // inside try still passes through finally, so the lock is released.
                if (IsLoaded && IsResourceObject) {
					// Avoid Overwriting of Simulation data
                    return;
				}

                // Cleared before any field changes so that code checking IsLoaded sees the object
                // as not loaded while it is half updated, and it stays false if any step below
                // throws.
                IsLoaded = false;

				// Negative ids are translated through the session's MapOids table; a negative id
				// without an entry is kept unchanged. Example: with MapOids[-4] = 812, data.OID
				// becomes 812 and the proxy is given 812. The write goes into data, so the
				// caller's contract object also carries the mapped id afterwards.
				if(data.OID < 0) {
					if(SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
                // SetOid must run before AddNamedObject, because the cache entry is keyed by the
                // OID property that this call sets.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // Plain settings are copied field by field with no events or checks; enum values
                // arrive as ints and are cast, and a C# enum cast accepts any int even when no
                // named member matches.
                _fieldActionProperties = data.ActionProperties;
                _fieldMaxSetupCount = data.MaxSetupCount;
                _fieldComponentsPerReel = data.ComponentsPerReel;
                _fieldValidationMode = (ValidationMode) data.ValidationMode_Int;
                _fieldRejectFeeder = data.RejectFeeder;
                _fieldDippingActive = data.DippingActive;
                _fieldNumberOfRepicks = data.NumberOfRepicks;
                _fieldPitch = data.Pitch;
                _fieldComponentType = (ComponentType) data.ComponentType_Int;
                _fieldShortageTracking = data.ShortageTracking;
                _fieldOrientationCheckByOperator = data.OrientationCheckByOperator;
                _fieldMeasurePickupPositionPerPick = data.MeasurePickupPositionPerPick;
                _fieldScanIndividualBarcode = data.ScanIndividualBarcode;
                // Base-class state is loaded after the component's own scalar fields and before
                // any collection below.
                base.LoadData(data);
                // A null proxy means first load, so the list is created and filled from data;
                // otherwise the existing proxy is reconciled with data in the else branch.
                if(_fieldBarcodes == null) {
                    // Resource objects get a proxy without an association id and with no change
                    // handlers attached; other components get the Component_m_spBarcodes
                    // association and five handlers. Handlers are attached only when the proxy is
                    // created, so repeated loads do not subscribe them twice.
                    if (IsResourceObject) {
						_fieldBarcodes = new ListProxy<Business.Objects.Barcode>(this.SessionInstance, (IObject)this, false, false);
                    }
                    else {
                        _fieldBarcodes = new ListProxy<Business.Objects.Barcode>(this.SessionInstance, (IObject)this, AssociationId.Component_m_spBarcodes, false, false);
                        _fieldBarcodes.ListAdding += this.OnBarcodesAdding;
                        _fieldBarcodes.ListRemoving += this.OnBarcodesRemoving;
                        _fieldBarcodes.ListClearing += this.OnBarcodesClearing;
                        _fieldBarcodes.ListSwapping += this.OnBarcodesSwapping;
                        _fieldBarcodes.ListMoving += this.OnBarcodesMoving;
                    }
                    // A null Barcodes list on first load leaves the new proxy empty.
                    if (data.Barcodes != null) {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode dataBarcodes in data.Barcodes) {
                            // Each barcode is obtained through the helper with the list proxy and
                            // association id as context, then added with index -1, one call per
                            // item in the order the data enumerates them.
                            var barcodes = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Barcode, Business.Objects.Barcode>(SessionInstance, dataBarcodes as Contracts.Data.Business.Objects.Barcode, _fieldBarcodes, AssociationId.Component_m_spBarcodes, false);
                            _fieldBarcodes.AddInternal(barcodes, -1);
                        }                        
                    }
                } 
                else { 
                    if (data.Barcodes != null) {
                        // The returned map goes from a position in data.Barcodes to an existing
                        // proxy object for that position; positions absent from the map get an
                        // object from the helper instead.
                        Dictionary<int, Business.Objects.Barcode> dictionary = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.Barcode, Business.Objects.Barcode>(_fieldBarcodes, data.Barcodes);
                        List<Business.Objects.Barcode> list = new List<Business.Objects.Barcode>(data.Barcodes.Count);
                        int num = 0;
                        // num tracks the position in data.Barcodes so it can be matched against
                        // the map keys. Example: with three incoming barcodes and map keys 0 and
                        // 2, objects 0 and 2 are reused and reloaded in place, position 1 comes
                        // from the helper, and SyncInternal receives [existing0, new1, existing2].
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode dataBarcodes in ((IEnumerable<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode>) data.Barcodes)) {
                            Business.Objects.Barcode barcodes = null;
                            if (dictionary.ContainsKey(num)) {
                                barcodes = dictionary[num];
                                barcodes.LoadData(dataBarcodes);
                            } 
                            else {
                                barcodes = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Barcode, Business.Objects.Barcode>(SessionInstance, dataBarcodes, _fieldBarcodes, AssociationId.Component_m_spBarcodes, false);
                            }
                            list.Add(barcodes);
                            num++;
                        }
                        // The proxy is synchronised to the complete list, in data order, in a
                        // single call after every item has been prepared.
                        _fieldBarcodes.SyncInternal(list);
                    } 
                    else { 
                        // A null list on a later load empties the existing collection instead of
                        // leaving the old entries in place.
                        _fieldBarcodes.ClearInternal();
                    }
                }

                // Reserve types map a reserve type to a feeder offset. Creation mirrors the
                // barcode list, with three handlers attached only for non-resource components.
                if(_fieldReserveTypes == null) {
                    List<bool> valueRefList = new List<bool> { false };
                    if (IsResourceObject) {
						_fieldReserveTypes = new DictionaryProxy<IReserveType, Business.Objects.FeederOffset>(this.SessionInstance, (IObject)this, false, valueRefList);
                    }
                    else {
                        _fieldReserveTypes = new DictionaryProxy<IReserveType, Business.Objects.FeederOffset>(this.SessionInstance, (IObject)this, AssociationId.Component_m_spReserveTypes, false, valueRefList);
                        _fieldReserveTypes.DictionaryAdding += this.OnReserveTypesAdding;
                        _fieldReserveTypes.DictionaryRemoving += this.OnReserveTypesRemoving;
                        _fieldReserveTypes.DictionaryClearing += this.OnReserveTypesClearing;
                    }
                    // A null ReserveTypes on first load leaves the new dictionary empty.
                    if (data.ReserveTypes != null) {
                        // Each key is resolved by its runtime data type: linear and tape-fixed
                        // reserve types through GetOrCreateStatic, tray reserve types through
                        // GetOrCreateServer. A key of any other type leaves reserveType null.
                        foreach (KeyValuePair<Contracts.Data.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset> key in data.ReserveTypes) {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType index = key.Key;
                            IReserveType reserveType = null;
                            if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType) {
                                reserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearReserveType, Business.Objects.LinearReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.LinearReserveType);
                            }
                            else {
                                if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType) {
                                    reserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFixedReserveType, Business.Objects.TapeFixedReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.TapeFixedReserveType);
                                }
                                else {
                                    if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType) {
                                        reserveType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.TrayReserveType, Business.Objects.TrayReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.TrayReserveType);
                                    }
                                }
                            }
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset dataFeederOffset = key.Value;
                            // The feeder offset value is obtained with the dictionary proxy and
                            // the reserve-types association as context.
                            Business.Objects.FeederOffset feederOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederOffset, Business.Objects.FeederOffset>(SessionInstance, dataFeederOffset, _fieldReserveTypes, AssociationId.Component_m_spReserveTypes, false);
                            _fieldReserveTypes.AddInternal(reserveType, feederOffset, -1);
                        }
                    }
                } 
                else { 
                    if (data.ReserveTypes != null) {
                        // GetItemsToBeRemoved takes the field by ref and returns the keys that the
                        // loop after the add pass removes, so removal happens only once all
                        // incoming entries are in place.
                        List<Business.Interfaces.IReserveType> list = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset, Business.Interfaces.IReserveType, Business.Objects.FeederOffset>(ref _fieldReserveTypes, data.ReserveTypes);
                        foreach (KeyValuePair<Contracts.Data.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset> key in ((IEnumerable<KeyValuePair<Contracts.Data.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset>>) data.ReserveTypes)) {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IReserveType index = key.Key;
                            IReserveType reserveType = null;
                            if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType) {
                                reserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearReserveType, Business.Objects.LinearReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.LinearReserveType);
                            }
                            else {
                                if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TapeFixedReserveType) {
                                    reserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFixedReserveType, Business.Objects.TapeFixedReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.TapeFixedReserveType);
                                }
                                else {
                                    if (index is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.TrayReserveType) {
                                        reserveType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.TrayReserveType, Business.Objects.TrayReserveType>(SessionInstance, index as Contracts.Data.Business.Objects.TrayReserveType);
                                    }
                                }
                            }
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset dataFeederOffset = key.Value;
                            Business.Objects.FeederOffset feederOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederOffset, Business.Objects.FeederOffset>(SessionInstance, dataFeederOffset, _fieldReserveTypes, AssociationId.Component_m_spReserveTypes, false);
                            // Only keys not yet present are added; for a key already in the
                            // dictionary, the stored entry and its feeder offset are left as they
                            // are, even though a feeder offset object was obtained above.
                            if (!_fieldReserveTypes.ContainsKey(reserveType)) {
                                _fieldReserveTypes.AddInternal(reserveType, feederOffset, -1);
                            } 
                        }
                        // Keys from the removal list are deleted only after every incoming entry
                        // has been processed.
                        foreach (Business.Interfaces.IReserveType reserveType in list)
                        {
                            _fieldReserveTypes.RemoveInternal(reserveType);
                        }
                    } 
                    else { 
                        // A null ReserveTypes on a later load empties the dictionary.
                        _fieldReserveTypes.ClearInternal();
                    }
                }
                // The default reserve type is chosen by the ObjectType_Int that the data reports,
                // tested with three separate ifs. If the value matches none of them, the field
                // keeps whatever it held before this load; only a null DefaultReserveType clears
                // it.
                if (data.DefaultReserveType != null) {
                    if (data.DefaultReserveType.ObjectType_Int == (int) ObjectType.LinearReserveType) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearReserveType, Business.Objects.LinearReserveType>(SessionInstance, data.DefaultReserveType as Contracts.Data.Business.Objects.LinearReserveType);
                    }
                    if (data.DefaultReserveType.ObjectType_Int == (int) ObjectType.TapeFixedReserveType) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFixedReserveType, Business.Objects.TapeFixedReserveType>(SessionInstance, data.DefaultReserveType as Contracts.Data.Business.Objects.TapeFixedReserveType);
                    }
                    if (data.DefaultReserveType.ObjectType_Int == (int) ObjectType.TrayReserveType) {
                        _fieldDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayReserveType, Business.Objects.TrayReserveType>(SessionInstance, data.DefaultReserveType as Contracts.Data.Business.Objects.TrayReserveType);
                    }
                } 
                else { 
                    _fieldDefaultReserveType = null;
                }
                // Comments use an int key. Each data entry carries that key plus an inner pair:
                // the inner Key is passed as the third argument of AddInternal and the inner Value
                // is the text.
                if(_fieldComments == null) {
                    List<bool> valueRefList = new List<bool> { false };
					if (IsResourceObject) {
						_fieldComments = new DictionaryProxy<int, string>(this.SessionInstance, (IObject)this, false, valueRefList);
                    }
                    else {
                        _fieldComments = new DictionaryProxy<int, string>(this.SessionInstance, (IObject)this, AssociationId.Component_m_spComments, false, valueRefList);
                        _fieldComments.DictionaryAdding += this.OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += this.OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += this.OnCommentsClearing;
                    }
                    if (data.Comments_CR != null) {
                        // Example: an entry 3 -> (17, "note") is added as key 3, text "note",
                        // third argument 17.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> comments in data.Comments_CR) {
                            var indexNew = comments.Key;
                            var index = indexNew;
                            var strNew = comments.Value.Value;
                            var value = comments.Value.Key;
                            var str = strNew;
                            _fieldComments.AddInternal(index, str, value);
                        }
                    }
                } 
                else { 
                    if (data.Comments_CR != null) {
                        // Keys returned here are deleted after the loop, unless the loop takes
                        // them out of the list first.
                        List<int> list = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> comments in ((IEnumerable<KeyValuePair<int, KeyValuePair<int, string>>>) data.Comments_CR)) {
                            var indexNew = comments.Key;
                            var index = indexNew;
                            var strNew = comments.Value.Value;
                            var value = comments.Value.Key;
                            var str = strNew;
                            // Entries for which ContainsCollectionRecord(index, value) returns
                            // true are left untouched; only the others are rewritten.
                            if (!_fieldComments.ContainsCollectionRecord(index, value)) {
                                // When the key exists but the record check failed, the old entry
                                // is replaced. It is removed and the key is dropped from the
                                // removal list, because otherwise the final loop would delete the
                                // entry just added. Example: key 3 stored with inner key 17,
                                // incoming 3 -> (18, text), and the check fails for (3, 18), so
                                // key 3 is removed and added again.
                                if (_fieldComments.ContainsKey(index)) {
                                    _fieldComments.RemoveInternal(index);
                                    list.Remove(index);
                                }
                                _fieldComments.AddInternal(index, str, value);
                            }
                        }
                        // Removes the keys still listed once the replacements have been taken out.
                        foreach (int index in list)
                        {
                            _fieldComments.RemoveInternal(index);
                        }
                    } 
                    else { 
                        _fieldComments.ClearInternal();
                    }
                }
                // External links follow the same create-or-reconcile pattern as barcodes, with
                // their own association id and five handlers for non-resource components.
                if(_fieldExternalLinks == null) {
                    if (IsResourceObject) {
						_fieldExternalLinks = new ListProxy<Business.Objects.ExternalLink>(this.SessionInstance, (IObject)this, false, false);
                    }
                    else {
                        _fieldExternalLinks = new ListProxy<Business.Objects.ExternalLink>(this.SessionInstance, (IObject)this, AssociationId.Component_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += this.OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += this.OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += this.OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += this.OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += this.OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null) {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataExternalLinks in data.ExternalLinks) {
                            var externalLinks = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, Business.Objects.ExternalLink>(SessionInstance, dataExternalLinks as Contracts.Data.Business.Objects.ExternalLink, _fieldExternalLinks, AssociationId.Component_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(externalLinks, -1);
                        }                        
                    }
                } 
                else { 
                    if (data.ExternalLinks != null) {
                        // As for barcodes, positions found in the map reuse and reload the
                        // existing link, the others come from the helper, and SyncInternal
                        // receives the full list in data order.
                        Dictionary<int, Business.Objects.ExternalLink> dictionary = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.ExternalLink, Business.Objects.ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<Business.Objects.ExternalLink> list = new List<Business.Objects.ExternalLink>(data.ExternalLinks.Count);
                        int num = 0;
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataExternalLinks in ((IEnumerable<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink>) data.ExternalLinks)) {
                            Business.Objects.ExternalLink externalLinks = null;
                            if (dictionary.ContainsKey(num)) {
                                externalLinks = dictionary[num];
                                externalLinks.LoadData(dataExternalLinks);
                            } 
                            else {
                                externalLinks = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, Business.Objects.ExternalLink>(SessionInstance, dataExternalLinks, _fieldExternalLinks, AssociationId.Component_m_spExternalLinks, false);
                            }
                            list.Add(externalLinks);
                            num++;
                        }
                        _fieldExternalLinks.SyncInternal(list);
                    } 
                    else { 
                        // A null ExternalLinks on a later load empties the list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                if (data.AlternativeComponentShapeDefinitions != null) {
                    // The existing shape-definitions object is reloaded in place only when it
                    // matches the incoming one by both OID and object type. Otherwise a
                    // replacement is obtained from the helper with this component as owner. A null
                    // in data clears the field.
                    if (_fieldAlternativeComponentShapeDefinitions != null && _fieldAlternativeComponentShapeDefinitions.OID == data.AlternativeComponentShapeDefinitions.OID && (int) _fieldAlternativeComponentShapeDefinitions.ObjectType == data.AlternativeComponentShapeDefinitions.ObjectType_Int) {
                        _fieldAlternativeComponentShapeDefinitions.LoadData(data.AlternativeComponentShapeDefinitions);
                    } 
                    else {
                        _fieldAlternativeComponentShapeDefinitions = (AlternativeComponentShapeDefinitions) ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions, Business.Objects.AlternativeComponentShapeDefinitions>(SessionInstance, (Contracts.Data.Business.Objects.AlternativeComponentShapeDefinitions) data.AlternativeComponentShapeDefinitions, this, AssociationId.Component_m_spAlternativeComponentShapeDefinitions, false);
                    }
                } 
                else { 
                    _fieldAlternativeComponentShapeDefinitions = null;
                }
                // Only the id of the component shape is stored. The cached shape object is reset
                // to null right after, so that no object resolved for an earlier id survives this
                // load.
                _fieldComponentShapeId.SetOID(data.ComponentShape, SessionInstance);
				_fieldComponentShape = null;
                // Resolved the same way as the default reserve type: an ObjectType_Int matching
                // none of the three ifs leaves the previous value in place, and only null clears
                // it.
                if (data.EffectiveDefaultReserveType != null) {
                    if (data.EffectiveDefaultReserveType.ObjectType_Int == (int) ObjectType.LinearReserveType) {
                        _fieldEffectiveDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearReserveType, Business.Objects.LinearReserveType>(SessionInstance, data.EffectiveDefaultReserveType as Contracts.Data.Business.Objects.LinearReserveType);
                    }
                    if (data.EffectiveDefaultReserveType.ObjectType_Int == (int) ObjectType.TapeFixedReserveType) {
                        _fieldEffectiveDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFixedReserveType, Business.Objects.TapeFixedReserveType>(SessionInstance, data.EffectiveDefaultReserveType as Contracts.Data.Business.Objects.TapeFixedReserveType);
                    }
                    if (data.EffectiveDefaultReserveType.ObjectType_Int == (int) ObjectType.TrayReserveType) {
                        _fieldEffectiveDefaultReserveType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayReserveType, Business.Objects.TrayReserveType>(SessionInstance, data.EffectiveDefaultReserveType as Contracts.Data.Business.Objects.TrayReserveType);
                    }
                } 
                else { 
                    _fieldEffectiveDefaultReserveType = null;
                }
                // The effective default feeder type is chosen among five feeder kinds. Matrix tray
                // feeder types use GetOrCreateServer and the other four use GetOrCreateStatic. An
                // unmatched ObjectType_Int keeps the previous value; only null clears it.
                if (data.EffectiveDefaultFeederType != null) {
                    if (data.EffectiveDefaultFeederType.ObjectType_Int == (int) ObjectType.LinearFeederType) {
                        _fieldEffectiveDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearFeederType, Business.Objects.LinearFeederType>(SessionInstance, data.EffectiveDefaultFeederType as Contracts.Data.Business.Objects.LinearFeederType);
                    }
                    if (data.EffectiveDefaultFeederType.ObjectType_Int == (int) ObjectType.MatrixTrayFeederType) {
                        _fieldEffectiveDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.MatrixTrayFeederType, Business.Objects.MatrixTrayFeederType>(SessionInstance, data.EffectiveDefaultFeederType as Contracts.Data.Business.Objects.MatrixTrayFeederType);
                    }
                    if (data.EffectiveDefaultFeederType.ObjectType_Int == (int) ObjectType.TapeFeederType) {
                        _fieldEffectiveDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFeederType, Business.Objects.TapeFeederType>(SessionInstance, data.EffectiveDefaultFeederType as Contracts.Data.Business.Objects.TapeFeederType);
                    }
                    if (data.EffectiveDefaultFeederType.ObjectType_Int == (int) ObjectType.TrayFeederType) {
                        _fieldEffectiveDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayFeederType, Business.Objects.TrayFeederType>(SessionInstance, data.EffectiveDefaultFeederType as Contracts.Data.Business.Objects.TrayFeederType);
                    }
                    if (data.EffectiveDefaultFeederType.ObjectType_Int == (int) ObjectType.ProcessingFeederType) {
                        _fieldEffectiveDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.ProcessingFeederType, Business.Objects.ProcessingFeederType>(SessionInstance, data.EffectiveDefaultFeederType as Contracts.Data.Business.Objects.ProcessingFeederType);
                    }
                } 
                else { 
                    _fieldEffectiveDefaultFeederType = null;
                }
                // The default feeder type uses the same five-way selection, with the same
                // behaviour on null and on an unmatched type.
                if (data.DefaultFeederType != null) {
                    if (data.DefaultFeederType.ObjectType_Int == (int) ObjectType.LinearFeederType) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.LinearFeederType, Business.Objects.LinearFeederType>(SessionInstance, data.DefaultFeederType as Contracts.Data.Business.Objects.LinearFeederType);
                    }
                    if (data.DefaultFeederType.ObjectType_Int == (int) ObjectType.MatrixTrayFeederType) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.MatrixTrayFeederType, Business.Objects.MatrixTrayFeederType>(SessionInstance, data.DefaultFeederType as Contracts.Data.Business.Objects.MatrixTrayFeederType);
                    }
                    if (data.DefaultFeederType.ObjectType_Int == (int) ObjectType.TapeFeederType) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TapeFeederType, Business.Objects.TapeFeederType>(SessionInstance, data.DefaultFeederType as Contracts.Data.Business.Objects.TapeFeederType);
                    }
                    if (data.DefaultFeederType.ObjectType_Int == (int) ObjectType.TrayFeederType) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.TrayFeederType, Business.Objects.TrayFeederType>(SessionInstance, data.DefaultFeederType as Contracts.Data.Business.Objects.TrayFeederType);
                    }
                    if (data.DefaultFeederType.ObjectType_Int == (int) ObjectType.ProcessingFeederType) {
                        _fieldDefaultFeederType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.ProcessingFeederType, Business.Objects.ProcessingFeederType>(SessionInstance, data.DefaultFeederType as Contracts.Data.Business.Objects.ProcessingFeederType);
                    }
                } 
                else { 
                    _fieldDefaultFeederType = null;
                }
                // The object type is set to Component before the completion hook runs. IsLoaded
                // becomes true only after OnLoadDataComplete returns, so if the hook throws, the
                // object stays marked as not loaded.
                this.UpdateObjectType(ObjectType.Component);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
            finally {
                // Runs on every exit path, including the early return for loaded resource objects
                // and any exception thrown during the load.
                Monitor.Exit(lockObject);
            }
        }
    }
}
