/*
 * Client-side proxy object that mirrors a server-held production data manager with three child
 * objects (line control data, production data and optimizer data) and forwards recipe and setup
 * queries to a remote service channel. Children are filled by LoadData from a data contract and
 * then kept current by create, delete and update notifications routed to the Process* methods. Any
 * notification not matched by their fixed switch cases falls through to the OnCustom* hooks, which
 * handle OptimizerData. Searches and child enumeration walk LineControlData, then ProductionData,
 * then OptimizerData through the same hook pattern. Each remote call retries in a loop bounded by
 * the session's MaxNumberOfRetryAttempts, and only the reliable-channel helper calls advance the
 * counter, since they receive it by ref.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service;
    using ProxyContracts = Cyretix.As.Oib.SiplacePro.Proxy;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

    

    /// <summary>
    /// Serializable proxy that is also an IProxy (its channel is exposed through GetProxy) and an
    /// IUndo participant. Its two fixed children live in private fields with read-only properties.
    /// The third child, OptimizerData, is an auto-property handled entirely by the OnCustom* and
    /// OnInternal* overrides.
    /// </summary>
    [Serializable()]
    public sealed class ProductionDataManager :
         Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase,
        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy
        , IUndo
    {
        /// <summary>
        /// Backing field for LineControlData. It is replaced or cleared only by LoadData,
        /// ProcessCreateNotification, ProcessDeleteSubObjectNotification and the by-ref update in
        /// ProcessUpdateNotification, so every search and enumeration method reads it directly.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData _fieldLineControlData;
        /// <summary>
        /// Backing field for ProductionData, with the same lifecycle as _fieldLineControlData: it
        /// is set by LoadData or a create notification, replaced by update notifications and nulled
        /// when a delete notification carries its OID.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData _fieldProductionData;

        /// <summary>
        /// Child object OptimizerData
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Holds Data.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.OptimizerData OptimizerData
        {
            // The getter is public, but assignment is possible only from inside this class: by
            // OnCustomProcessCreateNotification, OnCustomProcessUpdateNotification,
            // OnLoadDataComplete, or set to null by the delete hook.
            get;
            private set;
        }

        /// <summary>
        /// Runs after PutOptimizedRecipe has committed its transaction scope. The recipe identity
        /// and timestamp are accepted but ignored; the only effect is BusinessRuleReload.
        /// </summary>
        private void OnPutOptimizedRecipeBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity pRecipeIdentity, double dRecipeTimestamp)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Called to process notifications from the server for custom created sub objects
        /// </summary>
        /// <param name="notificationCreate">The notification for a create event</param>
        internal override void OnCustomProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The notification carries the association id as a plain int. The cast to
            // AssociationId does no range check, so an unknown value simply reaches the default
            // branch and is ignored.
            Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId associationId = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            switch (associationId)
            {
                // Only reached through the default branch of ProcessCreateNotification, because
                // the LineControlData and ProductionData associations are matched there first.
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ProductionDataManager_m_spOptimizerData:
                    // A child is created only when none exists yet or the existing one still has
                    // OID 0. For example, if OptimizerData already holds OID 57, a second create
                    // notification for this association leaves it untouched.
                    if ((this.OptimizerData == null) || (this.OptimizerData.OID == 0))
                    {
                        // Unlike the LoadData path, the instance comes from the notification
                        // itself. This object is passed as the parent of the new child.
                        this.OptimizerData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification
                            <Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.OptimizerData>(this.SessionInstance, notificationCreate, this);
                    }
                break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called to process notifications from the server for deleted custom sub objects
        /// </summary>
        /// <param name="nDeleteSubObjectOid">OID of sub object to be deleted</param>
        /// <returns>True if the sub object has been deleted</returns>
        internal override bool OnCustomProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Third and last stage of delete handling: ProcessDeleteSubObjectNotification calls
            // this only after neither LineControlData nor ProductionData matched the OID.
            if (null != this.OptimizerData)
            {
                if (this.OptimizerData.OID == nDeleteSubObjectOid)
                {
                    if (null != this.ServerParentNamed)
                    {
                        // The child is detached from the named server parent before the reference
                        // is dropped. If there is no named parent, only the local reference is
                        // cleared.
                        this.ServerParentNamed.RemoveSubObject(OptimizerData);
                    }
                    this.OptimizerData = null;
                    // Returning true tells ProcessDeleteSubObjectNotification, and through it the
                    // caller, that the OID belonged to this object's hierarchy and was consumed.
                    return(true);
                }
            }
            // Also reached when OptimizerData is null or carries a different OID, so an unrelated
            // OID yields false and nothing is changed.
            return(false);
        }

        /// <summary>
        /// Called to process notifications from the server for custom updated properties
        /// </summary>
        /// <param name="packet">Update notification packet</param>
        internal override void OnCustomProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet)
        {
            // Reached for each packet that ProcessUpdateNotification does not match itself. The
            // int property id is cast without a range check, so unknown ids fall to the default
            // branch and are dropped.
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = (Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;
            switch (propertyId)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ProductionDataManager_OptimizerData:
                {
                    // The packet value is assigned directly, without the version handling that
                    // SetVersionAndUpdate applies to the two other children. A packet whose value
                    // is not an OptimizerData fails this cast with InvalidCastException; a null
                    // value clears the property.
                    this.OptimizerData = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.OptimizerData)packet.NewValue;
                }
                break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called from InternalFindObjectDeep to process searching sub objects
        /// </summary>
        /// <param name="nOid">Oid of object to search for</param>
        /// <returns>Found object or null</returns>
        protected override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject OnInternalFindObjectDeep(int nOid)
        {
            // Hook called last from InternalFindObjectDeep, after this object and both fixed
            // children have been searched.
            if (null != this.OptimizerData)
            {
                // The child's subtree is searched before its own OID is compared. This keeps the
                // same order InternalFindObjectDeep uses for the fixed children.
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnObject = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this.OptimizerData).InternalFindObjectDeep(nOid);
                if (returnObject != null)
                {
                    return returnObject;
                }
                // Matches the child itself only when nothing deeper in its subtree carried the
                // OID.
                if (this.OptimizerData.OID == nOid)
                {
                    return this.OptimizerData;
                }
            }
            return (null);
        }
        
        /// <summary>
        /// Called from InternalFindServerObject to process searching server objects
        /// </summary>
        /// <param name="nOid">Oid of object to search for</param>
        /// <returns>Found object or null</returns>
        protected override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject OnInternalFindServerObject(int nOid)
        {
            // Called last from InternalFindServerObject. Unlike the deep search, the child's own
            // OID is not compared here; the result depends entirely on the child's own
            // InternalFindServerObject.
            if (null != this.OptimizerData)
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnObject = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this.OptimizerData).InternalFindServerObject(nOid);
                if (returnObject != null)
                {
                    return returnObject;
                }
            }
            return (null);
        }

        
        /// <summary>
        /// Called from InternalGetChildServerObjects to process sub objects
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Include only loaded objects</param>
        /// <param name="nHierarchyLevel">Hierarchy level for binary tree search</param>
        /// <param name="dictServerObjects">OUT: List of found server objects</param>
        protected override void OnInternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // Called from InternalGetChildServerObjects with the hierarchy level already
            // incremented, so OptimizerData's descendants are recorded at the same level as those
            // of the fixed children.
            if (null != this.OptimizerData)
            {
                // Resource objects are skipped, so their server children never enter the
                // dictionary through this proxy.
                if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this.OptimizerData).IsResourceObject == false)
                {
                    ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this.OptimizerData).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
            }
        }

        /// <summary>
        /// Called from InternalGetChildSubObjects to process sub objects
        /// </summary>
        /// <param name="childObjects">List of child objects (used for object update)</param>
        protected override void OnInternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Collects OptimizerData's sub objects after those of the fixed children. Here only
            // the resource check applies; the IsNamedObject check used for the fixed children is
            // not made.
            if (null != this.OptimizerData)
            {
                if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this.OptimizerData).IsResourceObject == false)
                {
                    ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this.OptimizerData).InternalGetChildSubObjects(childObjects);
                }
            }
        }

        /// <summary>
        /// Called from InternalIsReferencedInHierarchy to do additional checks
        /// </summary>
        /// <param name="nOid">Oid of object to search for</param>
        /// <returns>True if the Oid is contained in object hierarchy</returns>
        protected override bool OnInternalIsReferencedInHierarchy(int nOid)
        {
            // Final step of InternalIsReferencedInHierarchy. The subtree is checked first, then
            // the child's own OID, and false is returned only when both fail or there is no child.
            if (null != this.OptimizerData)
            {
                if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this.OptimizerData).InternalIsReferencedInHierarchy(nOid))
                {
                    return true; 
                }
                if (this.OptimizerData.OID == nOid)
                {
                    return true; 
                }
            }
            return (false);
        }

        /// <summary>
        /// Called from LoadData to process construct object created from a DataContract
        /// </summary>
        /// <param name="dataContractInstance">DataContract object to load</param>
        internal override void OnLoadDataComplete(object dataContractInstance)
        {
            // The direct cast assumes LoadData passed its own contract type. Any other object
            // would throw InvalidCastException here.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager data = (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager)dataContractInstance;

            // A null OptimizerData in the contract clears the local child (see the else branch). A
            // server-side removal therefore also removes the proxy child on the next load.
            if (data.OptimizerData != null)
            {
                // The existing instance is reused only if both OID and object type match, so
                // references held by callers stay valid. For example, a local child with OID 42
                // and a contract with OID 42 of the same type is reloaded in place, while a
                // contract with OID 43 produces a different instance.
                if ((this.OptimizerData != null) && (this.OptimizerData.OID == data.OptimizerData.OID) && ((int)this.OptimizerData.ObjectType == data.OptimizerData.ObjectType_Int))
                {
                    this.OptimizerData.LoadData(data.OptimizerData);
                }
                else
                {
                    // This overload takes no association id, unlike the LineControlData and
                    // ProductionData calls in LoadData. The trailing false is passed on to the
                    // helper unchanged.
                    this.OptimizerData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver
                        <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.OptimizerData, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.OptimizerData>
                        (this.SessionInstance, data.OptimizerData, this, false);
                }
            }
            else
            {
                this.OptimizerData = null;
            }
        }

        /// <summary>
        /// Queries the service for the last recipe download to one station's conveyor lane. Only
        /// the station's OID and the lane as an int go over the wire; the results come back through
        /// the ref arguments. Returns the service's bool, or false if no attempt completed.
        /// </summary>
        public bool GetLastDownloadRecipe(ProxyContracts.Architecture.Objects.Identity pStationIdentity, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nConveyorLaneType, out DateTime pdateDownloadTimeStamp, out string pbstrRecipeDisplayPath, out double pdRecipeTimestamp, out string pbstrProductionScheduleDisplayName, out string pbstrProductionScheduleElementID, out string pbstrJobDisplayName, out string pbstrLineDisplayName, out string pbstrStationDataGUID)
        {
            // Every out parameter is assigned before the loop because C# requires it and because
            // they are then passed by ref to the channel. If the loop ends without a successful
            // call, the caller receives these defaults: the current local time and null strings.
            bool _GetLastDownloadRecipeReturn = default(bool);
            pdateDownloadTimeStamp = DateTime.Now;
            pbstrRecipeDisplayPath = default(string);
            pdRecipeTimestamp = default(double);
            pbstrProductionScheduleDisplayName = default(string);
            pbstrProductionScheduleElementID = default(string);
            pbstrJobDisplayName = default(string);
            pbstrLineDisplayName = default(string);
            pbstrStationDataGUID = default(string);
            // Attempt counter. It is never incremented in this method; only
            // HandleCommunicationError changes it through its ref parameter, so the number of
            // retries depends on that helper.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // A null pStationIdentity throws NullReferenceException here. That lands in
                    // the general catch, is logged and rethrown, so it is never retried.
                    _GetLastDownloadRecipeReturn = this.GetChannel().GetLastDownloadRecipe_Int(pStationIdentity.OID, (int)(nConveyorLaneType), ref (pdateDownloadTimeStamp), ref (pbstrRecipeDisplayPath), ref (pdRecipeTimestamp), ref (pbstrProductionScheduleDisplayName), ref (pbstrProductionScheduleElementID), ref (pbstrJobDisplayName), ref (pbstrLineDisplayName), ref (pbstrStationDataGUID));
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    // Communication and socket failures are handed to the helper with the counter
                    // by ref, and the loop goes round again. Any other exception is logged and
                    // rethrown at once.
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager:GetLastDownloadRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }

                // Reached only after a call returned without an exception, ending the retry loop
                // on the first success.
                break;
            }

            return _GetLastDownloadRecipeReturn;
        }

        /// <summary>
        /// Overload that adds line job GUID, stopped and deactivated flags and conveyor mode, using
        /// the service's third variant of the call. The retry and exception handling is the same as
        /// in the shorter overload.
        /// </summary>
        public bool GetLastDownloadRecipe(ProxyContracts.Architecture.Objects.Identity pStationIdentity, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nConveyorLaneType, out DateTime pdateDownloadTimeStamp, out string pbstrRecipeDisplayPath, out double pdRecipeTimestamp, out string pbstrProductionScheduleDisplayName, out string pbstrProductionScheduleElementID, out string pbstrJobDisplayName, out string pbstrLineDisplayName, out string pbstrStationDataGUID, out string pbstrLineJobGUID, out bool pbIsStopped, out bool pbIsDeactivated, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode nConveyorMode)
        {
            bool _GetLastDownloadRecipeReturn = default(bool);
            pdateDownloadTimeStamp = DateTime.Now;
            pbstrRecipeDisplayPath = default(string);
            pdRecipeTimestamp = default(double);
            pbstrProductionScheduleDisplayName = default(string);
            pbstrProductionScheduleElementID = default(string);
            pbstrJobDisplayName = default(string);
            pbstrLineDisplayName = default(string);
            pbstrStationDataGUID = default(string);
            // Unlike the older string outputs, the line job GUID defaults to an empty string
            // rather than null, and the conveyor mode defaults to Single until a call succeeds.
            pbstrLineJobGUID = string.Empty;
            pbIsStopped = false;
            pbIsDeactivated = false;
            nConveyorMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode.Single;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The service returns the conveyor mode as an int. The temporary is declared
                    // inside the try, so each attempt starts again from 0.
                    int nConveyorMode2 = default(int);
                    _GetLastDownloadRecipeReturn = this.GetChannel().GetLastDownloadRecipe3_Int(pStationIdentity.OID, (int)(nConveyorLaneType), ref (pdateDownloadTimeStamp), ref (pbstrRecipeDisplayPath), ref (pdRecipeTimestamp), ref (pbstrProductionScheduleDisplayName), ref (pbstrProductionScheduleElementID), ref (pbstrJobDisplayName), ref (pbstrLineDisplayName), ref (pbstrStationDataGUID), ref (pbstrLineJobGUID), ref (pbIsStopped), ref (pbIsDeactivated), ref (nConveyorMode2));
                    // The int is cast to ConveyorMode only after a successful call. The cast does
                    // no range check, so a value the enum does not define is passed through
                    // unchanged.
                    nConveyorMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode)(nConveyorMode2);
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager:GetLastDownloadRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }

                break;
            }

            return _GetLastDownloadRecipeReturn;
        }

        /// <summary>
        /// Overload that also returns the recipe download teach mode, using the service's fourth
        /// call variant. Both enum outputs travel as ints and are converted only after the call
        /// succeeds.
        /// </summary>
        public bool GetLastDownloadRecipe(ProxyContracts.Architecture.Objects.Identity pStationIdentity, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nConveyorLaneType, out DateTime pdateDownloadTimeStamp, out string pbstrRecipeDisplayPath, out double pdRecipeTimestamp, out string pbstrProductionScheduleDisplayName, out string pbstrProductionScheduleElementID, out string pbstrJobDisplayName, out string pbstrLineDisplayName, out string pbstrStationDataGUID, out string pbstrLineJobGUID, out bool pbIsStopped, out bool pbIsDeactivated, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode nConveyorMode, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode recipeDownloadTeachMode)
        {
            bool _GetLastDownloadRecipeReturn = default(bool);
            pdateDownloadTimeStamp = DateTime.Now;
            pbstrRecipeDisplayPath = default(string);
            pdRecipeTimestamp = default(double);
            pbstrProductionScheduleDisplayName = default(string);
            pbstrProductionScheduleElementID = default(string);
            pbstrJobDisplayName = default(string);
            pbstrLineDisplayName = default(string);
            pbstrStationDataGUID = default(string);
            pbstrLineJobGUID = string.Empty;
            pbIsStopped = false;
            pbIsDeactivated = false;
            nConveyorMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode.Single;
            // The teach mode stays TeachDuringProduction if no attempt succeeds, just as the
            // conveyor mode stays Single.
            recipeDownloadTeachMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode.TeachDuringProduction;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    int nConveyorMode2 = default(int);
                    int recipeDownloadTeachMode2 = default(int);
                    _GetLastDownloadRecipeReturn = this.GetChannel().GetLastDownloadRecipe4(pStationIdentity.OID, (int)(nConveyorLaneType), ref (pdateDownloadTimeStamp), ref (pbstrRecipeDisplayPath), ref (pdRecipeTimestamp), ref (pbstrProductionScheduleDisplayName), ref (pbstrProductionScheduleElementID), ref (pbstrJobDisplayName), ref (pbstrLineDisplayName), ref (pbstrStationDataGUID), ref (pbstrLineJobGUID), ref (pbIsStopped), ref (pbIsDeactivated), ref (nConveyorMode2), ref (recipeDownloadTeachMode2));
                    nConveyorMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode)(nConveyorMode2);
                    // Like the conveyor mode, the teach mode is cast from the int without
                    // validation. An int the enum does not define survives as an unnamed enum
                    // value.
                    recipeDownloadTeachMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode)(recipeDownloadTeachMode2);
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager:GetLastDownloadRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }

                break;
            }

            return _GetLastDownloadRecipeReturn;
        }

        /// <summary>
        /// Widest overload, adding the recipe download mode through the service's fifth call
        /// variant. Its defaults, retry loop and exception handling match the other overloads.
        /// </summary>
        public bool GetLastDownloadRecipe(ProxyContracts.Architecture.Objects.Identity pStationIdentity, Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType nConveyorLaneType, out DateTime pdateDownloadTimeStamp, out string pbstrRecipeDisplayPath, out double pdRecipeTimestamp, out string pbstrProductionScheduleDisplayName, out string pbstrProductionScheduleElementID, out string pbstrJobDisplayName, out string pbstrLineDisplayName, out string pbstrStationDataGUID, out string pbstrLineJobGUID, out bool pbIsStopped, out bool pbIsDeactivated, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode nConveyorMode, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode recipeDownloadTeachMode, out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadMode recipeDownloadMode)
        {
            bool _GetLastDownloadRecipeReturn = default(bool);
            pdateDownloadTimeStamp = DateTime.Now;
            pbstrRecipeDisplayPath = default(string);
            pdRecipeTimestamp = default(double);
            pbstrProductionScheduleDisplayName = default(string);
            pbstrProductionScheduleElementID = default(string);
            pbstrJobDisplayName = default(string);
            pbstrLineDisplayName = default(string);
            pbstrStationDataGUID = default(string);
            pbstrLineJobGUID = string.Empty;
            pbIsStopped = false;
            pbIsDeactivated = false;
            nConveyorMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode.Single;
            recipeDownloadTeachMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode.TeachDuringProduction;
            // RecipeDownloadMode defaults to Undefined, so a caller can tell it apart from a mode
            // the server really reported only if the server never sends that same value.
            recipeDownloadMode = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadMode.Undefined;
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    int nConveyorMode2 = default(int);
                    int recipeDownloadTeachMode2 = default(int);
                    int recipeDownloadMode2 = default(int);
                    _GetLastDownloadRecipeReturn = this.GetChannel().GetLastDownloadRecipe5(pStationIdentity.OID, (int)(nConveyorLaneType), ref (pdateDownloadTimeStamp), ref (pbstrRecipeDisplayPath), ref (pdRecipeTimestamp), ref (pbstrProductionScheduleDisplayName), ref (pbstrProductionScheduleElementID), ref (pbstrJobDisplayName), ref (pbstrLineDisplayName), ref (pbstrStationDataGUID), ref (pbstrLineJobGUID), ref (pbIsStopped), ref (pbIsDeactivated), ref (nConveyorMode2), ref (recipeDownloadTeachMode2), ref (recipeDownloadMode2));
                    nConveyorMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorMode)(nConveyorMode2);
                    recipeDownloadTeachMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadTeachMode)(recipeDownloadTeachMode2);
                    // All three enum outputs are assigned together, after the channel call
                    // returns. If the call throws, they keep their defaults for this attempt.
                    recipeDownloadMode = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeDownloadMode)(recipeDownloadMode2);
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager:GetLastDownloadRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }

                break;
            }

            return _GetLastDownloadRecipeReturn;
        }

        /// <summary>
        /// Queries the last setup download for a station: machine id, line and setup paths with
        /// their timestamps, vision blob timestamp, line control server ident and station data
        /// GUID. It uses the same bounded retry pattern, with all outputs defaulted first.
        /// </summary>
        public bool GetLastDownloadSetup(ProxyContracts.Architecture.Objects.Identity pStationIdentity, out DateTime pdateDownloadTimeStamp, out string pbstrMachineID, out string pbstrLineDisplayPath, out double pdLineTimestamp, out string pbstrSetupDisplayPath, out double pdSetupTimestamp, out double pdVisionBlobTimestamp, out string pbstrLineControlServerIdent, out string pbstrStationDataGUID)
        {
            bool _GetLastDownloadSetupReturn = default(bool);
            // Defaults match the recipe overloads: the current local time for the timestamp and
            // null or zero for the rest. These are what the caller sees if every attempt fails
            // without an exception escaping.
            pdateDownloadTimeStamp = DateTime.Now;
            pbstrMachineID = default(string);
            pbstrLineDisplayPath = default(string);
            pdLineTimestamp = default(double);
            pbstrSetupDisplayPath = default(string);
            pdSetupTimestamp = default(double);
            pdVisionBlobTimestamp = default(double);
            pbstrLineControlServerIdent = default(string);
            pbstrStationDataGUID = default(string);
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // This call carries no lane argument, and unlike PutOptimizedRecipe it neither
                    // checks nor updates SessionInstance.IsServiceAlive.
                    _GetLastDownloadSetupReturn = this.GetChannel().GetLastDownloadSetup(pStationIdentity.OID, ref (pdateDownloadTimeStamp), ref (pbstrMachineID), ref (pbstrLineDisplayPath), ref (pdLineTimestamp), ref (pbstrSetupDisplayPath), ref (pdSetupTimestamp), ref (pdVisionBlobTimestamp), ref (pbstrLineControlServerIdent), ref (pbstrStationDataGUID));
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager:GetLastDownloadSetup(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }

                break;
            }

            return _GetLastDownloadSetupReturn;
        }

        /// <summary>
        /// The recipe identity and timestamp are ignored; the method only calls BusinessRuleReload.
        /// </summary>
        private void OnPutRecipePrinterIntegrityCheckBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity pRecipeIdentity, double dRecipeTimestamp)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Takes only a recipe identity, which is ignored; the only effect is BusinessRuleReload.
        /// </summary>
        private void OnResetRecipePrinterIntegrityCheckBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity pRecipeIdentity)
        {
            BusinessRuleReload();
        }

        /// <summary>
        /// Constructor
        /// Called from server on initial data download
        /// </summary>
        /// <param name="data">Object DataContract</param>
        /// <param name="session">Session to work with</param>
        internal ProductionDataManager(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
        : base(session)
        {
            // The base constructor has already attached the session, so LoadData can use
            // SessionInstance for OID mapping and child creation.
            LoadData(data);
        }

        internal override void LoadDataFromBase(DataContracts.Architecture.BaseClasses.ObjectBase data)
        {
            // The `as` cast means a contract of another type is silently ignored, leaving the
            // proxy's state unchanged rather than throwing.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager tempData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager;
            if (tempData != null)
            {
                LoadData(tempData);
            }
        }

        /// <summary>
        /// Load object data from DataContract, e.g. after download or notification
        /// </summary>
        /// <param name="data">DataContract object to load</param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionDataManager data)
        {
            // Holding the lock for the whole load stops a concurrent load or notification that
            // takes the same LockObject from seeing half-replaced children.
            lock (LockObject)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading ProductionDataManager with OID: {0}", data.OID);
                // A resource object that is already loaded is never reloaded. The early return
                // leaves its state exactly as it was.
                if (this.IsLoaded && this.IsResourceObject)
                {
                    return;
                }

                // IsLoaded stays false while loading. If any step below throws, it is never set
                // back to true.
                this.IsLoaded = false;
                // A negative OID is looked up in the session's OID map and replaced by the mapped
                // value. For example, data.OID = -5 with MapOids[-5] = 1234 becomes 1234 before
                // SetOid. A negative OID with no map entry is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // The base class loads its own part of the contract before the children are
                // rebuilt.
                base.LoadData(data);
                if (data.LineControlData != null)
                {
                    // Same reuse rule as for OptimizerData: a matching OID and object type reload
                    // the existing child in place; otherwise a new instance is obtained. Here the
                    // helper also receives the association id for this child.
                    if ((_fieldLineControlData != null) && (_fieldLineControlData.OID == data.LineControlData.OID) && ((int)_fieldLineControlData.ObjectType == data.LineControlData.ObjectType_Int))
                    {
                        _fieldLineControlData.LoadData(data.LineControlData);
                    }
                    else
                    {
                        _fieldLineControlData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver
                            <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineControlData, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData>
                            (this.SessionInstance, data.LineControlData, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ProductionDataManager_m_spLineControlData, false);
                    }
                }
                else
                {
                    // A missing child in the contract drops the local reference. The object is not
                    // detached from the named server parent here, unlike in delete notification
                    // handling.
                    _fieldLineControlData = null;
                }
                if (data.ProductionData != null)
                {
                    // ProductionData follows the identical reuse-or-replace rule, with its own
                    // association id.
                    if ((_fieldProductionData != null) && (_fieldProductionData.OID == data.ProductionData.OID) && ((int)_fieldProductionData.ObjectType == data.ProductionData.ObjectType_Int))
                    {
                        _fieldProductionData.LoadData(data.ProductionData);
                    }
                    else
                    {
                        _fieldProductionData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver
                            <Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionData, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData>
                            (this.SessionInstance, data.ProductionData, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ProductionDataManager_m_spProductionData, false);
                    }
                }
                else
                {
                    _fieldProductionData = null;
                }
                // The object type is fixed before OnLoadDataComplete runs, so the hook and any
                // code it reaches see ProductionDataManager as the type.
                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ProductionDataManager);
                // OptimizerData is loaded last, through the hook, after both fixed children.
                OnLoadDataComplete(data);

                // Marks the load complete. The next LoadData on a resource object returns early
                // because of this flag.
                IsLoaded = true;
            }
           return;
        }

        /// <summary>
        /// Reload sub object data from server
        /// </summary>
        public override void Reload()
        {
            // Retries until a reload succeeds or the helpers push the counter to
            // MaxNumberOfRetryAttempts. In the latter case the method returns without loading
            // anything and without throwing.
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the service is marked dead and the session is not initializing,
                    // ForceCheckAlive runs instead of a load. It advances the counter by ref, so
                    // repeated dead checks also use up attempts.
                    if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                    {
                        ProxyContracts.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref (i));
                        continue;
                    }

                    // The whole object is fetched again by OID and passed through LoadData, so
                    // every child gets the same reuse-or-replace treatment as on first download.
                    LoadData(GetChannel().LoadNi(OID));
                    // Marks the service alive only after the load succeeded, so later calls skip
                    // the ForceCheckAlive branch.
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    // Unlike the GetLastDownload methods there is no continue, but none is needed:
                    // the catch block is the last statement in the loop body.
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                } // ende catch
            } // ende while (...)
        } // ende Reload()


        /// <summary>
        /// Child object LineControlData
        /// This object holds data
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Holds Data.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData LineControlData
        {
            get
            {
                // Returns the current child reference, which may be null before loading or after a
                // delete notification.
                return _fieldLineControlData;
            }
        }// end of LineControlData


        /// <summary>
        /// Child object ProductionData
        /// Productionrelevant data
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Production relevant information")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData ProductionData
        {
            get
            {
                // Returns the current child reference. A caller holding the old instance keeps it
                // even after an update notification or a reload with a different OID swaps this
                // field.
                return _fieldProductionData;
            }
        }// end of ProductionData

        /// <summary>
        /// Provides proxy functionality to PutOptimizedRecipe
        /// </summary>
        /// <param name="pRecipeIdentity">Val: </param>
        /// <param name="dRecipeTimestamp">Val: </param>
        public void PutOptimizedRecipe(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity pRecipeIdentity, double dRecipeTimestamp)
        {
                // The outer try exists so that any failure, including one from the scope or the
                // business-rule check, is logged once and rethrown.
                try
                {
                    // A null identity is sent as a null int? rather than dereferenced, so the
                    // service receives "no recipe" instead of the proxy throwing.
                    int? pRecipeIdentity1 = (pRecipeIdentity != null ? (int?)pRecipeIdentity.OID : null);
                    double dRecipeTimestamp1 = (double)(dRecipeTimestamp);
                    // The channel call runs inside a session-bound TransactionScope. If an
                    // exception escapes, Commit is skipped and the scope is disposed by the using
                    // block.
                    using (TransactionScope ts_ = new TransactionScope(SessionInstance))
                    {
                        int i = 0;
                        while (i < SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
                                // Same dead-service gate as in Reload: ForceCheckAlive consumes
                                // attempts through the ref counter until the service is marked
                                // alive or the limit is reached.
                                if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                                {
                                    ProxyContracts.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref (i));
                                    continue;
                                }

                                 GetChannel().PutOptimizedRecipe(pRecipeIdentity1, dRecipeTimestamp1);
                                 SessionInstance.IsServiceAlive = true;
                                // Leaves the retry loop after the first successful put. A failed
                                // attempt falls through its catch and loops again.
                                break;
                            }
                            catch (System.ServiceModel.CommunicationException e)
                            {
                                ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException e)
                            {
                                ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                            }
                        } // ende while (...)
                        // Commit is reached whenever the loop ends without an escaping exception:
                        // after a successful put, or once the counter reaches the limit.
                        ts_.Commit();
                    } // ende using
                    // Called only after the using block has completed. The business-rule reload
                    // therefore runs outside the transaction scope and only if nothing threw.
                    this.OnPutOptimizedRecipeBusinessRuleCheck(pRecipeIdentity, dRecipeTimestamp);
                } // ende try
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.PutOptimizedRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                    throw;
                }
            return;
        }

        /// <summary>
        /// Asks the service for the optimized recipe state of a recipe and returns its bool result,
        /// with the recipe timestamp as an out parameter. The call goes through the same
        /// transaction scope and retry gate as PutOptimizedRecipe.
        /// </summary>
        public bool GetOptimizedRecipe(ProxyContracts.Architecture.Objects.Identity pRecipeIdentity, out double pdRecipeTimestamp)
        {
            try
            {
                int? pRecipeIdentity1 = (pRecipeIdentity != null ? (int?)pRecipeIdentity.OID : null);
                double dRecipeTimestamp1 = (double)0;
                // The out value starts at 0 and is overwritten only after the loop. A caller whose
                // every attempt failed gets 0 and false.
                pdRecipeTimestamp = 0;
                bool GetOptimizedRecipeReturn2 = default(bool);
                bool GetOptimizedRecipeReturn1 = false;

                using (TransactionScope ts_ = new TransactionScope(SessionInstance))
                {
                    int i = 0;
                    while (i < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (this.SessionInstance.IsServiceAlive == false && this.SessionInstance.IsInitializing == false)
                            {
                                ProxyContracts.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref (i));
                                continue;
                            }

                            // The timestamp is received into a local by ref and copied to the out
                            // parameter only after the loop ends.
                            GetOptimizedRecipeReturn2 = GetChannel().GetOptimizedRecipe(pRecipeIdentity1, ref (dRecipeTimestamp1));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ProxyContracts.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref (i), e, this.SessionInstance);
                        }
                    } // ende while (...)

                    pdRecipeTimestamp = (double)(dRecipeTimestamp1);
                    // The result moves through two locals, so the value returned is whatever the
                    // last successful call produced, or false if none did.
                    GetOptimizedRecipeReturn1 = GetOptimizedRecipeReturn2;
                    ts_.Commit();
                } // ende using

                return (GetOptimizedRecipeReturn1);
            } // ende try
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.GetOptimizedRecipe(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        private ServiceContracts.Business.Objects.IProductionDataManager GetChannel()
        {
            // The channel is looked up on every call by contract name and session, not cached in
            // this object. Each retry attempt therefore asks SessionManager again.
            return SessionManager.GetChannel<ServiceContracts.Business.Objects.IProductionDataManager>("IProductionDataManager", this.SessionInstance);
        }
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            // Explicit IProxy member: it hands out the same service channel the remote calls use.
            return this.GetChannel();
        }        
    
        /// <summary>
        /// Handles notification from server to create new sub objects on proxy
        /// </summary>
        /// <param name="notificationCreate">The notification for a create event</param>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Fixed dispatch for the two built-in children. Any other association id goes to
            // OnCustomProcessCreateNotification, which covers OptimizerData.
            Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId associationId = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            switch (associationId)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ProductionDataManager_m_spLineControlData:
                {

                    // Creates the child only if there is none or it still has OID 0. A duplicate
                    // create notification for an already-known LineControlData is ignored.
                    if ((_fieldLineControlData == null) || (_fieldLineControlData.OID == 0))
                    {
                        _fieldLineControlData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification
                            <Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData>(this.SessionInstance, notificationCreate, this);

                    }
                }
                break;
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.ProductionDataManager_m_spProductionData:
                {

                    // Same guard for ProductionData: an existing child with a nonzero OID is kept.
                    if ((_fieldProductionData == null) || (_fieldProductionData.OID == 0))
                    {
                        _fieldProductionData = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification
                            <Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData>(this.SessionInstance, notificationCreate, this);

                    }
                }
                break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        } // ende ProcessCreateNotification()

        /// <summary>
        /// Handles notification from server to delete sub objects on proxy
        /// </summary>
        /// <param name="nDeleteSubObjectOid">OID of sub object to be deleted</param>
        /// <returns>True if the sub object has been deleted</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Children are checked in a fixed order: LineControlData, ProductionData, then
            // OptimizerData through the hook. The first child whose OID matches is detached and
            // the method returns true.
            if (null != _fieldLineControlData)
            {
                if (_fieldLineControlData.OID == nDeleteSubObjectOid)
                {
                    if (null != this.ServerParentNamed)
                    {
                        // The child is detached from the named server parent before its field is
                        // nulled. Without a named parent only the local field is cleared.
                        this.ServerParentNamed.RemoveSubObject(_fieldLineControlData);
                    }
                    _fieldLineControlData = null;
                    return true;
                }
            }

            if (null != _fieldProductionData)
            {
                if (_fieldProductionData.OID == nDeleteSubObjectOid)
                {
                    if (null != this.ServerParentNamed)
                    {
                        this.ServerParentNamed.RemoveSubObject(_fieldProductionData);
                    }
                    _fieldProductionData = null;
                    return true;
                }
            }

            // Returns false only if none of the three children carries the OID.
            return (OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid));
        }

        /// <summary>
        /// Handles update notifications from server to update proxy
        /// </summary>
        /// <param name="notificationUpdate">Update notification with new properties</param>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, one at a time. A notification with several packets for
            // the same property leaves the last one's value.
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int newVersion = packet.Version;
                Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = (Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;
                switch (propertyId)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ProductionDataManager_LineControlData:
                    {
                        // The field is passed by ref so SetVersionAndUpdate can replace it
                        // directly, together with the packet's version and the property id.
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ProductionDataManager_LineControlData, newVersion, ref (_fieldLineControlData), (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LineControlData)packet.NewValue);
                    }
                    break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ProductionDataManager_ProductionData:
                    {
                        // Same update path for ProductionData. The cast throws
                        // InvalidCastException if the packet value is a different object type.
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData>(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.ProductionDataManager_ProductionData, newVersion, ref (_fieldProductionData), (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ProductionData)packet.NewValue);
                    }
                    break;
                    default: 
                        // Packets with any other property id, including OptimizerData, go to the
                        // custom hook, which assigns without version handling.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Searches for a sub object of this object
        /// </summary>
        /// <param name="nOid">OID of object to search for</param>
        /// <returns>IObject if found, otherwise null</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
            // The start message is written only when debug logging is on, but the result message
            // in the finally block is written on every call.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }
            try
            {
                // InternalFindObject checks this object's own OID first, then delegates to
                // InternalFindSubObject.
                foundObject = InternalFindObject(nOid);
            } // ende try
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
               // The finally block also runs when the search threw. foundObject is then still
               // null, so a "did not find" line is logged before the exception propagates.
               if (foundObject != null)
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
               }
               else
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
               }
            }
            return foundObject;
        } // ende FindObject(int nOid)


        /// <summary>
        /// Searches for a sub object of this object
        /// </summary>
        /// <param name="nOid">OID of object to search for</param>
        /// <returns>IObject if found, otherwise null</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }
            try
            {
                // Deep search: this object, each fixed child's subtree and the child itself, then
                // OptimizerData through the hook.
                foundObject = InternalFindObjectDeep(nOid);
            } // ende try
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
               if (foundObject != null)
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
               }
               else
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
               }
            }
            return foundObject;
        } // ende FindObjectDeep(int nOid)

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The dictionary is checked up front because the finally block reads its Count and the
            // recursive calls add to it.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }
            try
            {
                // Server objects found under this object are added to the caller's dictionary.
                // Entries already present in it are left there.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                    // Logged after every call, even on failure, with the dictionary's total count,
                    // which includes any entries the caller added before.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        } 

        public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Null is rejected so that the recursive collection below always has a list to append
            // to.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject foundObject = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                // Searches this object, then each fixed child's server-object search, then
                // OptimizerData through the hook.
                foundObject = InternalFindServerObject(nServerObjectId);
            } // ende try
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
               if (foundObject != null)
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
               }
               else
               {
                   Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
               }
            }
            return foundObject;
        }

        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool found = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                // True if this object, either fixed child or OptimizerData, or anything beneath
                // them, carries the OID.
                found = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                    // Logged on every call. If the search threw, found is still false when this
                    // line runs.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, found, ToString());
            }
            return found;
        }

        void IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Only the first property of the operation is read. The switch has no cases of its
            // own, so every id goes to OnCustomUndo, and whatever it returns replaces the stored
            // undo value.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId id = undoProperty.Id;
            object undoValue = undoProperty.Value;
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = id;
            switch (propertyId)
            {
                default: 
                    undoValue = this.OnCustomUndo(id, undoValue);
                    break;
            }
            undoProperty.Value = undoValue;
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID short-circuits before any sub object is
                // searched.
                if (this.OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnObject = null;
                // Search order: this object, LineControlData's subtree, LineControlData itself,
                // ProductionData's subtree, ProductionData itself, then OptimizerData through
                // OnInternalFindObjectDeep. The first hit wins.
                if (this.OID == nOid)
                {
                    return this;
                }
                if (_fieldLineControlData != null)
                {
                    // Descendants are checked before the child's own OID. If a descendant shared
                    // the child's OID, the descendant would be returned.
                    returnObject = _fieldLineControlData.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject; 
                    }
                    if (_fieldLineControlData.OID == nOid)
                    {
                        return _fieldLineControlData; 
                    }
                }
                if (_fieldProductionData != null)
                {
                    returnObject = _fieldProductionData.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject; 
                    }
                    if (_fieldProductionData.OID == nOid)
                    {
                        return _fieldProductionData; 
                    }
                }
                // Reached only if nothing in this object or its two fixed children matched. A null
                // from the hook becomes the result.
                returnObject = OnInternalFindObjectDeep(nOid);
                return returnObject;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnObject = null;
                // Unlike the deep search, the children's own OIDs are not compared here. A child
                // is found only if its InternalFindServerObject matches it.
                if (this.OID == nServerObjectId)
                {
                    return this;
                }
                if (_fieldLineControlData != null)
                {
                    returnObject = _fieldLineControlData.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject; 
                    }
                }
                if (_fieldProductionData != null)
                {
                    returnObject = _fieldProductionData.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject; 
                    }
                }
                returnObject = OnInternalFindServerObject(nServerObjectId);
                return returnObject;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is incremented once for this object's children, so all three children,
                // including OptimizerData through the hook, receive the same level. For example, a
                // call at level 0 hands level 1 to each child.
                nHierarchyLevel++;
                if (_fieldLineControlData != null)
                {
                    // Resource children are skipped, so neither they nor anything below them
                    // reaches the dictionary through this path.
                    if (_fieldLineControlData.IsResourceObject == false)
                    {
                        _fieldLineControlData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                if (_fieldProductionData != null)
                {
                    if (_fieldProductionData.IsResourceObject == false)
                    {
                        _fieldProductionData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                    }
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                if (_fieldLineControlData != null)
                {
                    if (_fieldLineControlData.IsResourceObject == false)
                    {
                        // Named children are skipped as well as resource children, so collection
                        // stops at named-object boundaries for the fixed children.
                        if (_fieldLineControlData.IsNamedObject == false)
                        {
                            _fieldLineControlData.InternalGetChildSubObjects(childObjects);
                        }
                    }
                }
                if (_fieldProductionData != null)
                {
                    if (_fieldProductionData.IsResourceObject == false)
                    {
                        if (_fieldProductionData.IsNamedObject == false)
                        {
                            _fieldProductionData.InternalGetChildSubObjects(childObjects);
                        }
                    }
                }
                // OptimizerData's sub objects are appended last, after both fixed children.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Checks run in the same order as the deep search: this object first, then each
                // fixed child's hierarchy, then the child's own OID, and finally the OptimizerData
                // hook.
                if (this.OID == nOid)
                {
                    return true; 
                }
                if (_fieldLineControlData != null)
                {
                    if (_fieldLineControlData.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true; 
                    }
                    if (_fieldLineControlData.OID == nOid)
                    {
                        return true; 
                    }
                }
                if (_fieldProductionData != null)
                {
                    if (_fieldProductionData.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true; 
                    }
                    if (_fieldProductionData.OID == nOid)
                    {
                        return true; 
                    }
                }
                return (OnInternalIsReferencedInHierarchy(nOid));
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ProductionDataManager.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.ERROR, e);
                throw;
            }
        }
    } // ende Proxy.Business.Objects.ProductionDataManager
} // end of namespace CYRETIX.AS.OIB.SIPLacePro.Proxy.Business.Objects
