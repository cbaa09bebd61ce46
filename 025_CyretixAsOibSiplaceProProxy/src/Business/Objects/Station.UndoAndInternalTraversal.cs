/*
 * Station keeps a set of property fields and four child-object fields: comments, hardware
 * configuration, external links and static vision system. This part of the class rolls one
 * property back from an undo record, and walks those four children to find objects by OID, collect
 * child objects, or check whether an OID appears under the station. The undo swaps the field value
 * with the recorded value, so the same record can be applied again to reverse the step. The four
 * traversals visit the children in the same fixed order and stop at the first hit. Each then ends
 * in an On... hook that gets the last word, and every failure is logged and rethrown.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    public sealed partial class Station : ServerObjectBase, IDownloadableDevice, IRestrictionTargetBase, IUndo
    {

        #region IUndo Members
        /// <summary>
        /// Only the first UndoProperty of the operation is applied. Its Id picks the field, and its
        /// Value is swapped with that field. Example: OffsetX is 5.0 and the record holds 2.0.
        /// Afterwards the field is 2.0 and the record holds 5.0, so applying the same operation
        /// again restores 5.0.
        /// </summary>
        void IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Any entries after index 0 in the operation are not read by this method.
            UndoProperty undoProp1st = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propId = undoProp1st.Id;
            // origValue is reused. It starts as the value to restore and ends as the value to save
            // back into the record.
            object origValue = undoProp1st.Value;

            // Each case logs, saves the current field, assigns the recorded value with a cast to
            // the field's type, then puts the saved value into origValue. Ids that are not listed
            // go to OnCustomUndo.
            switch (propId)
            {
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_CanScanComponentBarcodes:
                // The log is written before the assignment, so it shows the value being replaced
                // next to the value being restored.
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldCanScanComponentBarcodes + "] Orig Value = [" + origValue + "].", "Undo");
                // The current value is boxed and kept so it can go back into the undo record once
                // the field is overwritten.
                object fieldCanScanComponentBarcodesValue = this._fieldCanScanComponentBarcodes;
				// Unboxing with (bool) needs the record to hold a boxed bool. Any other type
				// throws InvalidCastException, and null throws NullReferenceException, leaving the
				// field unchanged.
				this._fieldCanScanComponentBarcodes = (bool)origValue;
				// After this line the record will hold the value that was live before the undo,
				// which is what makes a second undo act as a redo.
				origValue = fieldCanScanComponentBarcodesValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_HasPCBBarcodeReadingSystem:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldHasPCBBarcodeReadingSystem + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldHasPCBBarcodeReadingSystemValue = this._fieldHasPCBBarcodeReadingSystem;
				this._fieldHasPCBBarcodeReadingSystem = (bool)origValue;
				origValue = fieldHasPCBBarcodeReadingSystemValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_OffsetX:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldOffsetXValue = this._fieldOffsetX;
				// Unboxing to double needs an exact boxed double; a boxed int or float in the
				// record would throw rather than convert.
				this._fieldOffsetX = (double)origValue;
				origValue = fieldOffsetXValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_OffsetY:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldOffsetYValue = this._fieldOffsetY;
				// Same swap as OffsetX, applied to the Y offset field.
				this._fieldOffsetY = (double)origValue;
				origValue = fieldOffsetYValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_OffsetZ:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOffsetZ + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldOffsetZValue = this._fieldOffsetZ;
				// Same swap as OffsetX, applied to the Z offset field.
				this._fieldOffsetZ = (double)origValue;
				origValue = fieldOffsetZValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_SkipPCB:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldSkipPCB + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldSkipPCBValue = this._fieldSkipPCB;
				// The record must hold a boxed SkipBoardWithUnknownBarcode value (or its
				// underlying integral type) for this unboxing cast to succeed.
				this._fieldSkipPCB = (SkipBoardWithUnknownBarcode)origValue;
				origValue = fieldSkipPCBValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_IPName:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldIPName + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldIPNameValue = this._fieldIPName;
				// A string cast accepts null, so a null recorded name is restored as null without
				// an exception.
				this._fieldIPName = (string)origValue;
				origValue = fieldIPNameValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_IPAddress:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldIPAddress + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldIPAddressValue = this._fieldIPAddress;
				// The IP address field is an int, so the record must hold a boxed int here, not a
				// string or an address object.
				this._fieldIPAddress = (int)origValue;
				origValue = fieldIPAddressValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_FixedConveyorRailDefaultDistanceOffset:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldFixedConveyorRailDefaultDistanceOffset + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldFixedConveyorRailDefaultDistanceOffsetValue = this._fieldFixedConveyorRailDefaultDistanceOffset;
				// Same double swap as the offsets; a non-double value in the record throws before
				// the field changes.
				this._fieldFixedConveyorRailDefaultDistanceOffset = (double)origValue;
				origValue = fieldFixedConveyorRailDefaultDistanceOffsetValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_Allow407TraceSOKO:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldAllow407TraceSOKO + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldAllow407TraceSOKOValue = this._fieldAllow407TraceSOKO;
				// Same bool swap as the barcode flags above.
				this._fieldAllow407TraceSOKO = (bool)origValue;
				origValue = fieldAllow407TraceSOKOValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_MaxNumberOfPlacementsPerGantry:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldMaxNumberOfPlacementsPerGantry + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldMaxNumberOfPlacementsPerGantryValue = this._fieldMaxNumberOfPlacementsPerGantry;
				// The record must hold a boxed int; the placement limit is restored without any
				// range check.
				this._fieldMaxNumberOfPlacementsPerGantry = (int)origValue;
				origValue = fieldMaxNumberOfPlacementsPerGantryValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_TraceabilitySystem:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldTraceabilitySystem + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldTraceabilitySystemValue = this._fieldTraceabilitySystem;
				// Same bool swap as the other flags.
				this._fieldTraceabilitySystem = (bool)origValue;
				origValue = fieldTraceabilitySystemValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_HardwareConfiguration:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldHardwareConfiguration + "] Orig Value = [" + origValue + "].", "Undo");
                // The outgoing configuration is detached from this station and from the sub-object
                // cache, but only when a different instance is being restored. When the record
                // holds the same instance, detaching is skipped, and the object is still
                // re-parented and re-added below.
                if (this._fieldHardwareConfiguration != null && !object.ReferenceEquals(this._fieldHardwareConfiguration, (HardwareConfiguration)origValue))
                {
                    // This runs before the field is reassigned, so the object being detached is
                    // the one currently attached.
                    this._fieldHardwareConfiguration.RemoveFromSubObjectCacheAndSetParentNull();
                }
                
                // The outgoing object is kept even after being detached, so a later redo can
                // reattach it through this same case.
                object fieldHardwareConfigurationValue = this._fieldHardwareConfiguration;
				this._fieldHardwareConfiguration = (HardwareConfiguration)origValue;
                // A null restored value leaves the station with no configuration, and nothing is
                // parented or cached.
                if (this._fieldHardwareConfiguration != null)
                {
                    // The restored object gets this station as parent, then is registered in the
                    // sub-object cache against this station, so OID lookups can reach it again.
                    this._fieldHardwareConfiguration.SetParent(this,false);
                    this._fieldHardwareConfiguration.AddToServerObjectSubObjectCache(this);
                }
                
				// The record now holds the configuration that was just detached (or null), ready
				// to be swapped back.
				origValue = fieldHardwareConfigurationValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_EnableAlternativeComponents:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldEnableAlternativeComponents + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldEnableAlternativeComponentsValue = this._fieldEnableAlternativeComponents;
				// Same bool swap as the other flags.
				this._fieldEnableAlternativeComponents = (bool)origValue;
				origValue = fieldEnableAlternativeComponentsValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_OddShapedComponentOption:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldOddShapedComponentOption + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldOddShapedComponentOptionValue = this._fieldOddShapedComponentOption;
				// Same bool swap as the other flags.
				this._fieldOddShapedComponentOption = (bool)origValue;
				origValue = fieldOddShapedComponentOptionValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_SoftwareVersion:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldSoftwareVersion + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldSoftwareVersionValue = this._fieldSoftwareVersion;
				// A string swap; null is restored as is.
				this._fieldSoftwareVersion = (string)origValue;
				origValue = fieldSoftwareVersionValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_DefaultStationTopologyConfiguration:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldDefaultStationTopologyConfiguration + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldDefaultStationTopologyConfigurationValue = this._fieldDefaultStationTopologyConfiguration;
				// This reference is swapped directly. Unlike the hardware configuration and static
				// vision system, no parent is set and no sub-object cache is updated here.
				this._fieldDefaultStationTopologyConfiguration = (StationTopologyConfiguration)origValue;
				origValue = fieldDefaultStationTopologyConfigurationValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_WhisperDownTheLine:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldWhisperDownTheLine + "] Orig Value = [" + origValue + "].", "Undo");
                object fieldWhisperDownTheLineValue = this._fieldWhisperDownTheLine;
				// Same bool swap as the other flags.
				this._fieldWhisperDownTheLine = (bool)origValue;
				origValue = fieldWhisperDownTheLineValue;
                break;
            
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Station_StaticVisionSystem:
                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + this._fieldStaticVisionSystem + "] Orig Value = [" + origValue + "].", "Undo");
                // Same detach rule as the hardware configuration: a different outgoing instance is
                // unparented and removed from the sub-object cache before the swap.
                if (this._fieldStaticVisionSystem != null && !object.ReferenceEquals(this._fieldStaticVisionSystem, (StaticVisionSystem)origValue))
                {
                    this._fieldStaticVisionSystem.RemoveFromSubObjectCacheAndSetParentNull();
                }
                
                object fieldStaticVisionSystemValue = this._fieldStaticVisionSystem;
				this._fieldStaticVisionSystem = (StaticVisionSystem)origValue;
                // A restored vision system is re-parented to this station and re-added to the
                // sub-object cache; a null one leaves the field empty.
                if (this._fieldStaticVisionSystem != null)
                {
                    this._fieldStaticVisionSystem.SetParent(this,false);
                    this._fieldStaticVisionSystem.AddToServerObjectSubObjectCache(this);
                }
                
				// The record keeps the detached vision system so the swap can be reversed.
				origValue = fieldStaticVisionSystemValue;
                break;
            
                default:
                    // Property ids with no case here are handled by OnCustomUndo. Whatever it
                    // returns is written back into the record as the value for the next swap.
                    origValue = OnCustomUndo(propId, origValue);
                    break;
            }

            // Writing the swapped-out value back into the same UndoProperty object keeps the
            // record in step with the field for the next undo or redo.
            undoProp1st.Value = origValue;
        }
        #endregion
        
        #region rollback & reconnect functionality
        
        /// <summary>
        /// Search a child object (that is included in the specified collection) with a given OID.
        /// </summary>
        /// <param name="nOid">OID of the object to search.</param>
        /// <returns>The object found, or <B>null</B> if not found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        override public IObject InternalFindObject(int nOid)
        {
            // The station matches its own OID first; otherwise the search goes to
            // InternalFindSubObject, and its result, null included, is returned unchanged.
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                
                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                // The exception is logged under this method's name, then rethrown with a bare
                // throw so the caller sees the original stack trace.
                Logger.DoLog("Station.InternalFindObject(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Search a child object (that is included in the specified collection) with a given OID.
        /// </summary>
        /// <param name="nOid">OID of the object to search.</param>
        /// <returns>The object found, or <B>null</B> if not found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        override public IObject InternalFindObjectDeep(int nOid)
        {
            // Depth-first search in a fixed order: comments, hardware configuration, external
            // links, static vision system, then the OnInternalFindObjectDeep hook. The first
            // non-null result wins, so a later child is never searched once an earlier one
            // matches.
            try
            {
                // The result stays null until a child returns a match; if nothing matches, the
                // hook's result is returned, which may be null.
                IObject oRetVal = null;
                if (OID == nOid)
                {
                    // The station's own OID is checked first, so a request for the station itself
                    // never descends into the children.
                    return this;
                }
                
                
                if (this._fieldComments != null)
                {

                    // The child is cast to InternalIObject; a child that does not implement it
                    // throws InvalidCastException, which is logged and rethrown below.
                    oRetVal = ((InternalIObject)(this._fieldComments)).InternalFindObjectDeep(nOid);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                    
                    // The child's own OID is compared only after its subtree search returned null,
                    // so a match found deeper in that subtree takes precedence.
                    if (((IObject)(this._fieldComments)).OID == nOid)
                    {
                        return this._fieldComments;
                    }                
                }
                
                if (this._fieldHardwareConfiguration != null)
                {

                    // Same two-step check for the hardware configuration: search its subtree, then
                    // its own OID.
                    oRetVal = ((InternalIObject)(this._fieldHardwareConfiguration)).InternalFindObjectDeep(nOid);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                    
                    if (((IObject)(this._fieldHardwareConfiguration)).OID == nOid)
                    {
                        return this._fieldHardwareConfiguration;
                    }                
                }
                
                if (this._fieldExternalLinks != null)
                {

                    // Same two-step check for the external links.
                    oRetVal = ((InternalIObject)(this._fieldExternalLinks)).InternalFindObjectDeep(nOid);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                    
                    if (((IObject)(this._fieldExternalLinks)).OID == nOid)
                    {
                        return this._fieldExternalLinks;
                    }                
                }
                
                if (this._fieldStaticVisionSystem != null)
                {

                    // Same two-step check for the static vision system, the last built-in child
                    // before the hook.
                    oRetVal = ((InternalIObject)(this._fieldStaticVisionSystem)).InternalFindObjectDeep(nOid);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                    
                    if (((IObject)(this._fieldStaticVisionSystem)).OID == nOid)
                    {
                        return this._fieldStaticVisionSystem;
                    }                
                }
                // Only reached when no child matched; the hook can search further objects or
                // return null.
                oRetVal = this.OnInternalFindObjectDeep(nOid);
                
                return oRetVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("Station.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Search for a child object (that is included in the specified collection) with a given OID.
        /// </summary>
        /// <param name="nServerObjectId">OID of the requested server object.</param>
        /// <returns>The server object found, or <B>null</B> if not found.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        override public IObject InternalFindServerObject(int nServerObjectId)
        {
            // Same order as the deep search: comments, hardware configuration, external links,
            // static vision system, then OnInternalFindServerObject. Here the child's own OID is
            // not compared directly; a match on a child counts only if that child's own
            // InternalFindServerObject reports it.
            try
            {
                IObject oRetVal = null;
                // A matching station OID returns the station before any child is visited.
                if (OID == nServerObjectId)
                {
                    return this;
                }
                
                
                if (this._fieldComments != null)
                {

                    // A non-null result from a child stops the search at once.
                    oRetVal = ((InternalIObject)(this._fieldComments)).InternalFindServerObject(nServerObjectId);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                }
                if (this._fieldHardwareConfiguration != null)
                {

                    oRetVal = ((InternalIObject)(this._fieldHardwareConfiguration)).InternalFindServerObject(nServerObjectId);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                }
                if (this._fieldExternalLinks != null)
                {

                    oRetVal = ((InternalIObject)(this._fieldExternalLinks)).InternalFindServerObject(nServerObjectId);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                }
                if (this._fieldStaticVisionSystem != null)
                {

                    oRetVal = ((InternalIObject)(this._fieldStaticVisionSystem)).InternalFindServerObject(nServerObjectId);
                    if (oRetVal != null)
                    {
                        return oRetVal;
                    }
                }

                // The hook runs only when all four children returned null or were absent.
                oRetVal = this.OnInternalFindServerObject(nServerObjectId);
                                
                return oRetVal;
            }
            catch (Exception e)
            {
                // The failure is logged under this method's name and rethrown with its original
                // stack.
                Logger.DoLog("Station.InternalFindServerObject(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Gathers server objects under the station into dictServerObjects by forwarding to each
        /// child that exists and is not a resource object, then to OnInternalGetChildServerObjects.
        /// The station itself is not added here. bOnlyIncludeLoaded is passed through unchanged.
        /// </summary>
        override public void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
             try
            {
                // The level is raised once before the children are visited, so all four direct
                // children and the hook see the same depth. Example: a call with level 0 passes 1
                // to each child. Because the int is passed by value, the caller's own level is not
                // changed.
                ++nHierarchyLevel;

                // Resource objects are skipped, so nothing beneath them is added through this
                // station.
                if ( this._fieldComments != null && !((IObject)this._fieldComments).IsResourceObject)
                {

                    ((InternalIObject)this._fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ( this._fieldHardwareConfiguration != null && !((IObject)this._fieldHardwareConfiguration).IsResourceObject)
                {

                    ((InternalIObject)this._fieldHardwareConfiguration).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ( this._fieldExternalLinks != null && !((IObject)this._fieldExternalLinks).IsResourceObject)
                {

                    ((InternalIObject)this._fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ( this._fieldStaticVisionSystem != null && !((IObject)this._fieldStaticVisionSystem).IsResourceObject)
                {

                    ((InternalIObject)this._fieldStaticVisionSystem).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The hook gets the already raised level, matching the depth the built-in children
                // received.
                this.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                // The failure is logged under this method's name and rethrown, leaving the
                // dictionary with whatever entries were added before the exception.
                Logger.DoLog("Station.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }           
        }

        
        
        /// <summary>
        /// Forwards childObjects to each child that exists and is neither a resource object nor a
        /// named object, then to OnInternalGetChildSubObjects. The station adds nothing to the list
        /// itself, and the list is appended to, not cleared.
        /// </summary>
        override public void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {

                // Both the resource and the named conditions must be false; a named comments
                // object is skipped just like a resource one.
                if ( this._fieldComments != null && !((IObject)this._fieldComments).IsResourceObject&& !((IObject)this._fieldComments).IsNamedObject)
                {

                    ((InternalIObject)this._fieldComments).InternalGetChildSubObjects(childObjects);
                }
                if ( this._fieldHardwareConfiguration != null && !((IObject)this._fieldHardwareConfiguration).IsResourceObject&& !((IObject)this._fieldHardwareConfiguration).IsNamedObject)
                {

                    ((InternalIObject)this._fieldHardwareConfiguration).InternalGetChildSubObjects(childObjects);
                }
                if ( this._fieldExternalLinks != null && !((IObject)this._fieldExternalLinks).IsResourceObject&& !((IObject)this._fieldExternalLinks).IsNamedObject)
                {

                    ((InternalIObject)this._fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                }
                if ( this._fieldStaticVisionSystem != null && !((IObject)this._fieldStaticVisionSystem).IsResourceObject&& !((IObject)this._fieldStaticVisionSystem).IsNamedObject)
                {

                    ((InternalIObject)this._fieldStaticVisionSystem).InternalGetChildSubObjects(childObjects);
                }
                // The hook runs after all four built-in children, so anything it adds comes after
                // their entries in the list.
                this.OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown; entries added before the exception stay in
                // the list.
                Logger.DoLog("Station.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }           
        }

        /// <summary>
        /// Search for a child object with a given OID in the complete hierarchy.
        /// </summary>
        /// <param name="nOid">OID of the child object to be searched.</param>
        /// <returns>True if the object is referenced, otherwise false.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502") /* Avoid excessive complexity */]
        override public bool InternalIsReferencedInHierarchy(int nOid)
        {
            // Returns true as soon as the station's own OID, any child subtree, or any child's own
            // OID matches. Children are checked in the order comments, hardware configuration,
            // external links, static vision system. If none match, the result comes from
            // OnInternalIsReferencedInHierarchy.
            try
            {
                // The station counts as referenced when the OID is its own.
                if (OID == nOid)
                {
                    return true;
                }
                
                
                if (this._fieldComments != null)
                {

                    // Each child's subtree is asked first, then the child's own OID; either one is
                    // enough to return true.
                    if(((InternalIObject)(this._fieldComments)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if(((IObject)(this._fieldComments)).OID == nOid)
                    {
                        return true;
                    }
                }
                if (this._fieldHardwareConfiguration != null)
                {

                    // Same two-step check for the hardware configuration.
                    if(((InternalIObject)(this._fieldHardwareConfiguration)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if(((IObject)(this._fieldHardwareConfiguration)).OID == nOid)
                    {
                        return true;
                    }
                }
                if (this._fieldExternalLinks != null)
                {

                    // Same two-step check for the external links.
                    if(((InternalIObject)(this._fieldExternalLinks)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if(((IObject)(this._fieldExternalLinks)).OID == nOid)
                    {
                        return true;
                    }
                }
                if (this._fieldStaticVisionSystem != null)
                {

                    // Same two-step check for the static vision system.
                    if(((InternalIObject)(this._fieldStaticVisionSystem)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if(((IObject)(this._fieldStaticVisionSystem)).OID == nOid)
                    {
                        return true;
                    }
                }
                // With no built-in match, the hook alone decides the answer.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                // The failure is logged under this method's name and rethrown with its original
                // stack.
                Logger.DoLog("Station.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Exception, e);
                throw;
            }
        }
        
        #endregion
    }
}
