/*
 * Client-side proxy for a nozzle type held by a remote service. It forwards three operations
 * (CopyDefaults, IsCustom, AlternateToString) over a channel fetched from the session. It also
 * keeps cached property and sub-object fields in step with create, delete and update notifications
 * pushed by the server. Each remote call runs in its own TransactionScope and a retry loop that
 * shares the session's IsServiceAlive flag and MaxNumberOfRetryAttempts limit with every other
 * proxy on that session. The lookup and child-enumeration overrides add logging around Internal*
 * methods and pass their results and exceptions through.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    
    
    public sealed partial class NozzleType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.ICustomizableResourceObject, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject, global::System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {
        
        /// <summary>
        /// Copies the default values of a given nozzle type into this.
        /// </summary>
        public void CopyDefaults(Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NozzleType nozzleType) {
            try {
                // Only the OID of the source goes over the wire, not the object. A null source
                // becomes a null int?, so the service receives "no source" rather than an
                // exception being thrown here; a source with OID 42 is sent as 42.
                global::System.Nullable<int> _local_nozzleType = ((nozzleType != null) 
                            ? new global::System.Nullable<int>(nozzleType.OID) : default(global::System.Nullable<int>));
                // One scope wraps all retry attempts, so the attempts share one transaction. If an
                // exception escapes the loop, Commit is skipped and the scope is only disposed.
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance)) {
                    // The counter is passed by reference to the ReliableChannelHelper methods
                    // below. The loop ends either on a successful break or when the counter
                    // reaches MaxNumberOfRetryAttempts; if that limit is zero or less, the body
                    // never runs and no remote call is made.
                    int retryattempt = 0;
                    while ((retryattempt < this.SessionInstance.MaxNumberOfRetryAttempts)) {
                        try {
                            // When the session already marks the service as dead and is not
                            // initializing, no call is tried. Instead the helper checks liveness
                            // and may change the counter, and continue goes back to the loop
                            // condition with the updated value.
                            if ((this.SessionInstance.IsServiceAlive == false)
                                        && (this.SessionInstance.IsInitializing == false)) {
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryattempt);
                                continue;
                            }
                            // The channel is fetched again on every attempt, so a retry after a
                            // communication error asks SessionManager for a channel afresh instead
                            // of reusing the failed one.
                            this.GetChannel().CopyDefaults(this.OID, _local_nozzleType);
                            // A completed call marks the service alive for the whole session,
                            // which lets later calls on any proxy of that session skip the
                            // liveness check.
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (global::System.ServiceModel.CommunicationException ex) {
                            // Only CommunicationException and SocketException are caught inside
                            // the loop and handed to the helper together with the counter. Any
                            // other exception leaves the loop and the using block and reaches the
                            // outer catch, so the scope is not committed.
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                        catch (global::System.Net.Sockets.SocketException ex) {
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                    }
                    // This is reached both after a successful break and after the counter runs
                    // out. In the second case the transaction is still committed even though no
                    // call succeeded.
                    scope.Commit();
                }
                // The business-rule hook runs after the scope has been disposed and receives the
                // original argument, which may be null, not the OID that was sent.
                this.OnCopyDefaultsBusinessRuleCheck(nozzleType);
            }
            catch (global::System.Exception ex) {
                // Every failure, including those from the scope or the hook, is logged under this
                // method's name. The bare throw then rethrows it with its original stack trace.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.CopyDefaults(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Determines whether this instance is custom.
        /// </summary>
        /// <returns><c>true</c> if this instance is custom; otherwise, <c>false</c>.</returns>
        public bool IsCustom() {
            try {
                bool _local_returnValue = false;
                // Holds the service result. It keeps its initial false if no attempt ever reaches
                // the remote call, for example when the retry limit is used up, and that false is
                // what the method then returns.
                bool _local_IsCustomReturnValue = false;
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance)) {
                    int retryattempt = 0;
                    while ((retryattempt < this.SessionInstance.MaxNumberOfRetryAttempts)) {
                        try {
                            if ((this.SessionInstance.IsServiceAlive == false)
                                        && (this.SessionInstance.IsInitializing == false)) {
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryattempt);
                                continue;
                            }
                            // The object is identified to the service only by its OID; no cached
                            // field of this proxy is used to answer.
                            _local_IsCustomReturnValue = this.GetChannel().IsCustom(this.OID);
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (global::System.ServiceModel.CommunicationException ex) {
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                        catch (global::System.Net.Sockets.SocketException ex) {
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                    }
                    // The result is copied before Commit, so the value returned is the one read
                    // inside the committed scope.
                    _local_returnValue = _local_IsCustomReturnValue;
                    scope.Commit();
                }
                return _local_returnValue;
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.IsCustom(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Returns the alternate string representation provided by the service.
        /// </summary>
        public string AlternateToString() {
            try {
                string _local_returnValue = null;
                // This stays null unless a call succeeds, so callers can receive null when every
                // attempt failed or the loop never ran.
                string _local_AlternateToStringReturnValue = null;
                using (global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(this.SessionInstance)) {
                    int retryattempt = 0;
                    while ((retryattempt < this.SessionInstance.MaxNumberOfRetryAttempts)) {
                        try {
                            if ((this.SessionInstance.IsServiceAlive == false)
                                        && (this.SessionInstance.IsInitializing == false)) {
                                global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryattempt);
                                continue;
                            }
                            // The string comes from the service for this OID on each call and is
                            // not cached. Two calls can therefore return different text if the
                            // server object changes in between.
                            _local_AlternateToStringReturnValue = this.GetChannel().AlternateToString(this.OID);
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (global::System.ServiceModel.CommunicationException ex) {
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                        catch (global::System.Net.Sockets.SocketException ex) {
                            global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryattempt, ex, this.SessionInstance);
                        }
                    }
                    // As in IsCustom, the value is copied inside the scope before Commit and
                    // returned only after the scope is disposed.
                    _local_returnValue = _local_AlternateToStringReturnValue;
                    scope.Commit();
                }
                return _local_returnValue;
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.AlternateToString(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Resolves the typed service channel by the contract key "INozzleType" and this object's
        /// session. The three remote methods and IProxy.GetProxy all go through here, so it is the
        /// only place that chooses the endpoint.
        /// </summary>
        private global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleType GetChannel() {
            return global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INozzleType>("INozzleType", this.SessionInstance);
        }
        
        /// <summary>
        /// Explicit IProxy implementation, reachable only through the interface. It exposes the
        /// same typed channel as an object.
        /// </summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy() {
            return this.GetChannel();
        }
        
        /// <summary>
        /// Binds sub-objects that the server reports as newly created. The association id picks the
        /// slot. Single-valued slots are filled only when empty or still holding an object with OID
        /// 0, so an already bound sub-object with a real OID is kept. The two list-like slots
        /// delegate to their own handlers, and unknown ids go to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate) {
            switch (((Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)(notificationCreate.AID_Int))) {
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NozzleType_m_spCrossSection:
                    // Example: if the cached cross section has OID 0, a create notification for
                    // that association replaces it. If the cached one has OID 15, the notification
                    // is ignored here.
                    if (((this._fieldCrossSection == null) 
                                || (this._fieldCrossSection.OID == 0))) {
                        this._fieldCrossSection = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<NozzleCrossSection>(this.SessionInstance, notificationCreate, this);
                    }
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NozzleType_m_spComments:
                    // The comments field is dereferenced without a null check, so it must already
                    // exist before any create notification for this association arrives.
                    this._fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NozzleType_m_spInterferingOutline:
                    if (((this._fieldInterferingOutline == null) 
                                || (this._fieldInterferingOutline.OID == 0))) {
                        this._fieldInterferingOutline = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<RotationSymetricOutline>(this.SessionInstance, notificationCreate, this);
                    }
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NozzleType_m_spExternalLinks:
                    // External links are handled the same way as comments. The notification is
                    // passed on, and the field must be non-null.
                    this._fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NozzleType_m_spAdvancedSettings:
                    if (((this._fieldAdvancedSettings == null) 
                                || (this._fieldAdvancedSettings.OID == 0))) {
                        // Same rule as the cross section: only an empty slot or one holding an
                        // OID-0 object is replaced by the helper's result, which is created with
                        // this object as its parent.
                        this._fieldAdvancedSettings = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<AdvancedNozzleSettings>(this.SessionInstance, notificationCreate, this);
                    }
                    break;
                default:
                    this.OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        
        /// <summary>
        /// Returns true as soon as one slot claims the deleted OID. The checks run in this order:
        /// cross section, comments, interfering outline, external links, advanced settings, then
        /// the custom hook. At most one slot is cleared, even if two held the same OID.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            if ((this._fieldCrossSection != null)) {
                if ((this._fieldCrossSection.OID == nDeleteSubObjectOid)) {
                    // The sub-object is detached from the named server parent only when one
                    // exists. Without a parent, only the cached reference is dropped.
                    if ((this.ServerParentNamed != null)) {
                        this.ServerParentNamed.RemoveSubObject(this._fieldCrossSection);
                    }
                    // Clearing the field is what a later create notification relies on: an empty
                    // slot is filled again by ProcessCreateNotification.
                    this._fieldCrossSection = null;
                    return true;
                }
            }
            // The comments handler reports whether it owned the OID. A true result stops the
            // search before the outline and later slots are checked.
            if (this._fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }
            if ((this._fieldInterferingOutline != null)) {
                if ((this._fieldInterferingOutline.OID == nDeleteSubObjectOid)) {
                    if ((this.ServerParentNamed != null)) {
                        this.ServerParentNamed.RemoveSubObject(this._fieldInterferingOutline);
                    }
                    this._fieldInterferingOutline = null;
                    return true;
                }
            }
            if (this._fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) {
                return true;
            }
            if ((this._fieldAdvancedSettings != null)) {
                if ((this._fieldAdvancedSettings.OID == nDeleteSubObjectOid)) {
                    if ((this.ServerParentNamed != null)) {
                        this.ServerParentNamed.RemoveSubObject(this._fieldAdvancedSettings);
                    }
                    this._fieldAdvancedSettings = null;
                    return true;
                }
            }
            // If no built-in slot matched, the custom hook alone decides the return value, which
            // tells the caller whether this object handled the delete.
            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        
        /// <summary>
        /// Applies a batch of property changes. Each packet carries a property id, a version and a
        /// new value, and packets are processed in list order. A later packet for the same property
        /// is therefore applied after an earlier one, subject to whatever SetVersionAndUpdate does
        /// with the versions.
        /// </summary>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate) {
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets) {
                // The packet's version is passed on with each value so that SetVersionAndUpdate
                // can record it against the property id.
                int newPropertyVersion = notificationUpdatePacket.Version;
                switch (((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)(notificationUpdatePacket.PropertyId_Int))) {
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Sort:
                        // NewValue is an object and is cast to the enum type. The field is passed
                        // by ref, so SetVersionAndUpdate writes the cached value in place.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Sort, newPropertyVersion, ref this._fieldSort, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleSort)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_TypeRingColor:
                        // The two ring colors come from the packet's ColorValue rather than
                        // NewValue. They are assigned directly, without a version, so they are not
                        // routed through SetVersionAndUpdate.
                        this._fieldTypeRingColor = notificationUpdatePacket.ColorValue;
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_SortRingColor:
                        this._fieldSortRingColor = notificationUpdatePacket.ColorValue;
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Material:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Material, newPropertyVersion, ref this._fieldMaterial, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleMaterial)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Concave:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Concave, newPropertyVersion, ref this._fieldConcave, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ConcaveDiameter:
                        // These are unboxing casts. The boxed value must already be a double; a
                        // boxed int in NewValue would throw InvalidCastException here and end the
                        // whole batch at this packet.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ConcaveDiameter, newPropertyVersion, ref this._fieldConcaveDiameter, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ConcaveWidth:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ConcaveWidth, newPropertyVersion, ref this._fieldConcaveWidth, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_FlatDiameter:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_FlatDiameter, newPropertyVersion, ref this._fieldFlatDiameter, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacuumCrossSection:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacuumCrossSection, newPropertyVersion, ref this._fieldVacuumCrossSection, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MCNumber:
                        // The int-typed properties follow the same rule: the boxed value must be
                        // an int, not a long or a double.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MCNumber, newPropertyVersion, ref this._fieldMCNumber, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MaxVacOpen:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MaxVacOpen, newPropertyVersion, ref this._fieldMaxVacOpen, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MinVacDiff:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MinVacDiff, newPropertyVersion, ref this._fieldMinVacDiff, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CubicVac:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CubicVac, newPropertyVersion, ref this._fieldCubicVac, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NonCubicVac:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NonCubicVac, newPropertyVersion, ref this._fieldNonCubicVac, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacTolLeaky:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacTolLeaky, newPropertyVersion, ref this._fieldVacTolLeaky, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacTolDirty:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_VacTolDirty, newPropertyVersion, ref this._fieldVacTolDirty, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CrossSection:
                        // For reference-typed sub-objects the cast lets null pass through, so an
                        // update can clear the cached cross section. The same applies to the
                        // outline and advanced settings below.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CrossSection, newPropertyVersion, ref this._fieldCrossSection, ((NozzleCrossSection)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports0201:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports0201, newPropertyVersion, ref this._fieldSupports0201, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_BaseTypeID:
                        // The base type id is stored with its own versioned update like any
                        // scalar. Nothing here resolves it to another object.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_BaseTypeID, newPropertyVersion, ref this._fieldBaseTypeID, ((global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MaxDiameter:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_MaxDiameter, newPropertyVersion, ref this._fieldMaxDiameter, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RealHeight:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RealHeight, newPropertyVersion, ref this._fieldRealHeight, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CanHandleSmallForces:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_CanHandleSmallForces, newPropertyVersion, ref this._fieldCanHandleSmallForces, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IsLowForce:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IsLowForce, newPropertyVersion, ref this._fieldIsLowForce, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ForceContactlessPickup:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ForceContactlessPickup, newPropertyVersion, ref this._fieldForceContactlessPickup, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports01005:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports01005, newPropertyVersion, ref this._fieldSupports01005, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_InterferingOutline:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_InterferingOutline, newPropertyVersion, ref this._fieldInterferingOutline, ((RotationSymetricOutline)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Mass:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Mass, newPropertyVersion, ref this._fieldMass, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ComponentAdhesionCoefficient:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ComponentAdhesionCoefficient, newPropertyVersion, ref this._fieldComponentAdhesionCoefficient, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_DpMomentOfInertia:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_DpMomentOfInertia, newPropertyVersion, ref this._fieldDpMomentOfInertia, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RotationSymetryAxisAngle:
                        // The enum casts convert the boxed value only when it is of that exact
                        // enum type or of its underlying integral type. Otherwise an
                        // InvalidCastException ends the remaining packets.
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RotationSymetryAxisAngle, newPropertyVersion, ref this._fieldRotationSymetryAxisAngle, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RotationSymetryAxisAngle)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IdScan:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IdScan, newPropertyVersion, ref this._fieldIdScan, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ScanId:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_ScanId, newPropertyVersion, ref this._fieldScanId, ((int)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports03015:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_Supports03015, newPropertyVersion, ref this._fieldSupports03015, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_HasAdvancedSettings:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_HasAdvancedSettings, newPropertyVersion, ref this._fieldHasAdvancedSettings, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IsMechanicalGripper:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_IsMechanicalGripper, newPropertyVersion, ref this._fieldIsMechanicalGripper, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NominalHeight:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NominalHeight, newPropertyVersion, ref this._fieldNominalHeight, ((double)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NozzleMeasureModeVacuum:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NozzleMeasureModeVacuum, newPropertyVersion, ref this._fieldNozzleMeasureModeVacuum, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleMeasureMode)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NozzleMeasureModeHeight:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_NozzleMeasureModeHeight, newPropertyVersion, ref this._fieldNozzleMeasureModeHeight, ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.NozzleMeasureMode)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RejectPossible:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_RejectPossible, newPropertyVersion, ref this._fieldRejectPossible, ((bool)(notificationUpdatePacket.NewValue)));
                        break;
                    case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_AdvancedSettings:
                        this.SetVersionAndUpdate(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NozzleType_AdvancedSettings, newPropertyVersion, ref this._fieldAdvancedSettings, ((AdvancedNozzleSettings)(notificationUpdatePacket.NewValue)));
                        break;
                    default:
                        // Property ids not listed above go packet by packet to the custom hook.
                        // The loop continues with the next packet afterwards.
                        this.OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Search through all child server objects for an object that is identified by its OID.
        /// </summary>
        /// <param name="nOid">The OID to search for.</param>
        /// <returns>The found object. Null, if not found.</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid) {
            // Stays null if the lookup throws. The finally block below then logs "did not find
            // Object" right after the error entry.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            // Only the start entry is guarded by IsDebugEnabled; the result entries in finally are
            // written whatever the flag says.
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled == true)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", new object[] {
                            nOid,
                            this.ToString()});
            }
            try {
                // The actual search is done by InternalFindObject; this method only adds logging
                // and passes the result through unchanged.
                returnValue = this.InternalFindObject(nOid);
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if ((returnValue != null)) {
                    // The entry names the found object's runtime type, taken with GetType().Name,
                    // and this object's ToString() as the searcher.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", new object[] {
                                nOid,
                                returnValue.GetType().Name,
                                this.ToString()});
                }
                else {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", new object[] {
                                nOid,
                                this.ToString()});
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Find the first descendant object with a given OID.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid) {
            // Mirrors FindObject, but delegates to InternalFindObjectDeep; the same null result on
            // exception and the same logging order apply.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled == true)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", new object[] {
                            nOid,
                            this.ToString()});
            }
            try {
                // Any exception from the deep search is logged under this method's name and
                // rethrown. The finally block still writes a not-found entry.
                returnValue = this.InternalFindObjectDeep(nOid);
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if ((returnValue != null)) {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", new object[] {
                                nOid,
                                returnValue.GetType().Name,
                                this.ToString()});
                }
                else {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", new object[] {
                                nOid,
                                this.ToString()});
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Get the child objects
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
            // The check comes first because the finally block reads dictServerObjects.Count.
            // Without it, a null argument would fail inside finally instead of raising a clear
            // ArgumentNullException.
            if ((dictServerObjects == null)) {
                throw new global::System.ArgumentNullException("dictServerObjects");
            }
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled == true)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", new object[] {
                            bOnlyIncludeLoaded,
                            nHierarchyLevel,
                            this.ToString()});
            }
            try {
                // The internal method adds entries to the caller's dictionary, keyed by server
                // object with an int value, rather than returning a new collection.
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                // The logged count is the dictionary's total size, not the number added by this
                // call. If it held 3 entries and 2 were added, the entry reports 5. It is also
                // written when the call failed.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] {
                            bOnlyIncludeLoaded,
                            nHierarchyLevel,
                            this.ToString(),
                            dictServerObjects.Count});
            }
        }
        
        /// <summary>
        /// Get the child sub objects
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects) {
            // Rejects a null list before anything is added to it. Unlike the other wrappers, this
            // one logs only on failure.
            if ((childObjects == null)) {
                throw new global::System.ArgumentNullException("childObjects");
            }
            try {
                // Sub-objects are appended to the list the caller passes in, so entries already in
                // the list are kept.
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (global::System.Exception ex) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NozzleType.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
    }
}
