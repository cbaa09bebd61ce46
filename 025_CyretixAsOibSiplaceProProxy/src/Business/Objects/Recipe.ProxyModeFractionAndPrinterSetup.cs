/*
 * Part of the Recipe proxy: it exposes two server-side collections, several recipe settings, a
 * reference to a printer setup, and two values that are read live from the server. The cached
 * properties keep a local copy in a backing field. Their setters skip a value that is already
 * held, open a TransactionScope on the session, and send the new value over the channel inside a
 * retry loop that also checks whether the session still considers the service alive. After a
 * successful send they record the old value with the RollbackManager, update the field and commit.
 * Their getters return the field with no server round trip. QuantityUnlimited and ConveyorLane2
 * instead ask the server on every read, and PrinterSetup is held as an id that is resolved to an
 * object the first time it is read.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    // Auto generated code (On construction only from Architecture component in namespace Decoration).
    // Any changes will be lost when regenerated!
    // SIPLACE Standardnamespace: Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
    using System;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using global::System.Collections;
    using System.ComponentModel;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    /// <summary>
    /// This class represents the Recipe object in the SIPLACE Server.
    /// This is a proxy class. It handles transparent communication to the
    /// SIPLACE server implementing the DECORATION FRAMEWORK in Architecture.
    /// A recipe is used to define the materials required for a dedicated board. The required components are defined as board
    /// elements. Boards are defined by jobs and have variants allowing to use multiple boards on a carrier. This makes it
    /// possible to describe dedicated single or multiple boards grouped, defined as jobs with their components.<br />
    /// <br />
    /// General recipes are able to be changeable without production connection. Special or Asynchronous  recipes are used
    /// in inline operation mode. Here it is possible to produce multiple boards in one lane and another board in the other
    /// lane parallel or sequential if required. To control this behavior additional information can be defined at the
    /// recipe. Complex components like fine ball grid arrays may be described using 3D objects for improved viewing and get
    /// used to avoid conflicts with other components in a scenario.
    /// </summary>
    public sealed partial class Recipe : ServerObjectBase, global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReferableNamedObject
    {
        #region Collections

        /// <summary>
        /// Declared to the property model as a collection of WaferLevelPackageBoardElement values.
        /// The property has no setter, so callers change the list's contents rather than replace
        /// the list.
        /// </summary>
        [Documentation(
            "A collection of boards that have to be produced by the Fan Out Wafer Level Process.")]
        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("WaferLevelPackageBoardElement", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.WaferLevelPackageBoardElement> WaferLevelPackageBoardElements
        {
            // Hands out the backing ListProxy itself rather than a copy made here, so every caller
            // works on the same list instance.
            get { return this._fieldWaferLevelPackageBoardElements; }
        }

        /// <summary>
        /// Declared as a collection of ExternalLink values in the same way as the board element
        /// collection above, and also without a setter.
        /// </summary>
        [Documentation(
            "Collection which contains references to external documents.")]
        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("ExternalLink", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        public ListProxy<global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.ExternalLink> ExternalLinks
        {
            // Returns the backing ListProxy instance directly.
            get { return this._fieldExternalLinks; }
        }



        #endregion Collections

        #region Primitive Methods

        #region EnableProxyMode

        /// <summary>
        /// Enables the proxy mode for an asynchronous recipe. It is allowed to specify additional board elements in the BoardElement2
        /// collection. The optimizer will take these elements as proxies to generate headsteps for the second conveyor lane in case of I Placement.
        /// </summary>
        [Documentation("Enables the proxy mode for an asynchronous recipe. It is allowed to specify additional board elements in the BoardElement2 collection. The optimizer will take these elements as proxies to generate headsteps for the second conveyor lane in case of I Placement.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool EnableProxyMode
        {
            // Reading never contacts the server; it returns whatever the field last received.
            get
            {
                // The field is updated only after the server accepted a new value, so it reflects
                // the last successful write.
                return this._fieldEnableProxyMode;
            }
            // Every cached setter in this part follows this sequence: equality check, transaction
            // scope, retry loop, server call, rollback record, field update, commit.
            set
            {
                // Assigning the value already held returns at once, so no transaction, server call
                // or rollback entry is created for it.
                if (this._fieldEnableProxyMode.Equals(value))
                {
                    return;
                }
                // The scope spans the whole retry loop. It reaches Commit only if control leaves
                // the loop normally, so an exception rethrown below disposes it uncommitted.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // The loop has no increment of its own. iRetryAttemptCount changes only
                    // through the ref parameter of the ReliableChannelHelper calls, so the loop
                    // stops either on the break after a success or once those calls have raised
                    // the count to MaxNumberOfRetryAttempts.
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        // Only the channel work sits inside the try, so one failed attempt does
                        // not leave the loop unless the exception is one of the unhandled kinds.
                        try
                        {
                            // While the session marks the service as not alive and is not in its
                            // initializing phase, the channel is not touched; the helper checks
                            // liveness instead.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                // The counter is passed by ref, so this check can use up attempts
                                // just as a failed call does.
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                // Starts the next pass at the liveness test, skipping the server
                                // call for this pass.
                                continue;
                            }
                            // The server is written before any local state changes. If this call
                            // throws, neither the rollback entry nor the field below is changed,
                            // and the proxy keeps the old value.
                            this.GetChannel().set_EnableProxyMode(this.OID, value);
                            // Records the old value under this property's id, read before the
                            // field is overwritten on the next line. Swapping these two lines
                            // would make the rollback entry hold the new value instead.
                            this.RollbackManager.Set(this._fieldEnableProxyMode, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_EnableProxyMode, this);
                            // The cache is updated only after both the server call and the
                            // rollback record have succeeded.
                            this._fieldEnableProxyMode = value;
                            // A successful call shows the service answered, which sets back the
                            // flag that the liveness test above checks.
                            this.SessionInstance.IsServiceAlive = true;
                            // Success ends the loop at once, so the value is sent exactly once per
                            // successful attempt.
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Communication failures are handed to the helper together with the
                            // counter by ref; the loop then tries again.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            // Socket failures take the same path as communication failures.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Any other exception is logged with the property name and rethrown,
                            // leaving the using block without reaching Commit.
                            Logger.DoLog("Recipe:bool EnableProxyMode: Got exception!", Logger.LogLevel.Error, exception);
                            // Rethrowing with a bare throw keeps the original stack trace for the
                            // caller.
                            throw;
                        }
                    }
                    // Reached once the loop has ended; commits the scope opened above before it is
                    // disposed.
                    scope.Commit();
                }
            }
        }

        #endregion "EnableProxyMode"

        #region SplitTableModeSetting

        /// <summary>
        /// Controls the Split Table Mode of the optimizer.
        /// </summary>
        [Documentation("Controls the Split Table Mode of the optimizer.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(Business.Types.SplitTableMode.IgnoreSplitLevel)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.SplitTableMode SplitTableModeSetting
        {
            // Returns the cached enum value without a server call.
            get
            {
                return this._fieldSplitTableModeSetting;
            }
            set
            {
                // An unchanged mode returns early, so no transaction or server call is made.
                if (this._fieldSplitTableModeSetting.Equals(value))
                {
                    return;
                }
                // Same transaction and retry sequence as EnableProxyMode.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // The counter advances only through the helper calls below.
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // Skips the server call while the service is marked not alive outside
                            // initialization.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // The enum crosses the channel as its integer value, through the _Int
                            // variant of the server setter.
                            this.GetChannel().set_SplitTableModeSetting_Int(this.OID, (int)value);
                            // The rollback entry keeps the old value as the typed enum, not as the
                            // integer that was sent.
                            this.RollbackManager.Set(this._fieldSplitTableModeSetting, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_SplitTableModeSetting, this);
                            // Updated after the server accepted the value and the old one was
                            // recorded.
                            this._fieldSplitTableModeSetting = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Unexpected errors are logged and rethrown without committing.
                            Logger.DoLog("Recipe:ProxyBizTypes.SplitTableMode SplitTableModeSetting: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "SplitTableModeSetting"

        #region LotSizeCountUnit

        /// <summary>
        /// Defines the unit, which is used to count the lot size. Default is counting boards
        /// </summary>
        [Documentation("Defines the unit, which is used to count the lot size. Default is counting boards")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(Business.Types.LotSizeCountUnit.CountBoards)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.LotSizeCountUnit LotSizeCountUnit
        {
            // Read-only in this proxy: there is no setter, so the cached field is returned as it
            // is, with no server call.
            get
            {
                return this._fieldLotSizeCountUnit;
            }
        }

        #endregion "LotSizeCountUnit"

        #region SpecialHandling

        /// <summary>
        /// Special handling attributes of the recipe
        /// </summary>
        [Documentation("Special handling attributes of the recipe")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(Business.Types.RecipeHandling.None)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.RecipeHandling SpecialHandling
        {
            // Returns the cached handling value.
            get
            {
                return this._fieldSpecialHandling;
            }
            set
            {
                // The same value returns early without touching the server.
                if (this._fieldSpecialHandling.Equals(value))
                {
                    return;
                }
                // Same transaction and retry sequence as the other cached setters.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // Skips the server call while the service is marked not alive outside
                            // initialization.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // Sent as the integer value of the enum through the _Int server
                            // setter.
                            this.GetChannel().set_SpecialHandling_Int(this.OID, (int)value);
                            // Records the previous handling value before the field changes.
                            this.RollbackManager.Set(this._fieldSpecialHandling, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_SpecialHandling, this);
                            this._fieldSpecialHandling = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors, leaving the scope uncommitted.
                            Logger.DoLog("Recipe:ProxyBizTypes.RecipeHandling SpecialHandling: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "SpecialHandling"

        #region FractionNumber

        /// <summary>
        /// In case this is a recipe with fractional headschedules this is the index of the fraction.
        /// </summary>
        [Documentation("In case this is a recipe with fractional headschedules this is the index of the fraction.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 999)]
        [System.ComponentModel.DefaultValue(0)]
        public int FractionNumber
        {
            // Returns the cached fraction index.
            get
            {
                return this._fieldFractionNumber;
            }
            // The setter does not compare the value with the 0 to 999 range named by the
            // RangeValue attribute; the int goes to the server exactly as given.
            set
            {
                // An equal index returns early without contacting the server.
                if (this._fieldFractionNumber.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // The counter advances only through the helper calls below.
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // The server receives the plain int with no conversion.
                            this.GetChannel().set_FractionNumber(this.OID, value);
                            // Keeps the previous index for rollback before overwriting the field.
                            this.RollbackManager.Set(this._fieldFractionNumber, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_FractionNumber, this);
                            this._fieldFractionNumber = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors.
                            Logger.DoLog("Recipe:int FractionNumber: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "FractionNumber"

        #region FractionCount

        /// <summary>
        /// In case this is a recipe which contains fractional head schedules the value contains the count of the fractions. Can be used with the FractionNumber attribute.
        /// </summary>
        [Documentation(
            "In case this is a recipe which contains fractional head schedules the value contains the count of the fractions. Can be used with the FractionNumber attribute.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(1, 999)]
        [System.ComponentModel.DefaultValue(1)]
        public int FractionCount
        {
            // Returns the cached fraction count.
            get
            {
                return this._fieldFractionCount;
            }
            // As with FractionNumber, the attribute range of 1 to 999 is not checked here; the
            // value is forwarded unchanged, and no relation to FractionNumber is enforced by this
            // setter.
            set
            {
                // An equal count returns early without contacting the server.
                if (this._fieldFractionCount.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // Same retry loop as the other setters.
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // Sends the new count for this recipe's OID.
                            this.GetChannel().set_FractionCount(this.OID, value);
                            // Records the previous count for rollback before overwriting the
                            // field.
                            this.RollbackManager.Set(this._fieldFractionCount, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_FractionCount, this);
                            this._fieldFractionCount = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors.
                            Logger.DoLog("Recipe:int FractionCount: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "FractionCount"

        #region PrinterSetup

        /// <summary>
        /// Coupler to a printer setup, which contains the current configuration of the printers in the line.
        /// </summary>
        [Documentation("Coupler to a printer setup, which contains the current configuration of the printers in the line.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Coupler)]
        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(null)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PrinterSetup PrinterSetup
        {
            // The reference is held as a coupler id plus a lazily filled object field.
            get
            {
                try
                {
                    // The object is resolved only when it is not cached yet, so later reads reuse
                    // the same instance.
                    if (this._fieldPrinterSetup == null)
                    {
                        // With no loaded id there is nothing to resolve, and the getter returns
                        // null.
                        if (this._fieldPrinterSetupId.IsLoaded)
                        {
                            // Fetches or creates the proxy object for the stored id in this
                            // session and caches it in the field.
                            this._fieldPrinterSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PrinterSetup>(this.SessionInstance, this._fieldPrinterSetupId);
                        }
                    }
                    // Returns the cached object, or null when no id is loaded.
                    return this._fieldPrinterSetup;
                }
                catch (Exception exception)
                {
                    // Failures while resolving are logged and rethrown to the caller.
                    Logger.DoLog("Recipe:ProxyBiz.PrinterSetup PrinterSetup: Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
            // Unlike the primitive setters, the old value may not be cached yet, so the setter
            // resolves it before changing the id.
            set
            {
                // Returns early when the same object is assigned again, or when null is assigned
                // while no id is loaded, that is, when an empty reference is cleared. The first
                // test uses only the cached field, so if it is still unresolved, even the same
                // object goes on to the server call.
                if (((this._fieldPrinterSetup != null) && this._fieldPrinterSetup.Equals(value))
                    || (!this._fieldPrinterSetupId.IsLoaded && (value == null)))
                {
                    return;
                }
                // Runs before the transaction opens, so whatever it raises happens before anything
                // is sent or recorded.
                this.ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    // Same retry loop as the other setters, with an assign branch and a clear
                    // branch inside it.
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            // Skips the server call while the service is marked not alive outside
                            // initialization.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // A non-null value is sent as a reference by OID; null takes the
                            // clearing branch.
                            if (value != null)
                            {
                                // Only the OID of the new object crosses the channel.
                                this.GetChannel().set_PrinterSetupRef(this.OID, value.OID);
                                // Reading the property here runs the getter, which fills the field
                                // from the still unchanged id, so the old object is known before
                                // SetOID replaces the id.
                                this._fieldPrinterSetup = PrinterSetup;
                                // Points the coupler id at the new object, so resolution from now
                                // on yields the new reference.
                                this._fieldPrinterSetupId.SetOID(value.OID, this.SessionInstance);
                                // This records the previous object, resolved from its id before
                                // the id was changed.
                                this.RollbackManager.Set(this._fieldPrinterSetup, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_PrinterSetupRef, this);
                                // The field takes the new object only after the old one has been
                                // recorded.
                                this._fieldPrinterSetup = value;
                            }
                            else
                            {
                                // Clearing uses set_PrinterSetup with null rather than
                                // set_PrinterSetupRef with an OID.
                                this.GetChannel().set_PrinterSetup(this.OID, null);
                                // Resolves the old object through the getter before the id is
                                // reset.
                                this._fieldPrinterSetup = PrinterSetup;
                                // The id is set to 0 for the cleared reference.
                                this._fieldPrinterSetupId.SetOID(0, this.SessionInstance);
                                // Records the old object under the same property id as the assign
                                // branch, so assigning and clearing share one rollback entry kind.
                                this.RollbackManager.Set(this._fieldPrinterSetup, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_PrinterSetupRef, this);
                                // Drops the cached object after the old one has been recorded.
                                this._fieldPrinterSetup = null;
                            }
                            // Either branch counts as a successful server contact.
                            this.SessionInstance.IsServiceAlive = true;
                            // Ends the loop after one successful assignment or clear.
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors without committing.
                            Logger.DoLog("Recipe:ProxyBiz.PrinterSetup PrinterSetup: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "PrinterSetup"

        #region CheckIntegrityForAllConveyorLanes

        /// <summary>
        /// Make sure that the recipe can be produced on all (both) conveyor lanes of the line.
        /// </summary>
        [Documentation("Make sure that the recipe can be produced on all (both) conveyor lanes of the line.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [System.ComponentModel.DefaultValue(true)]
        public bool CheckIntegrityForAllConveyorLanes
        {
            // Returns the cached flag without a server call.
            get
            {
                return this._fieldCheckIntegrityForAllConveyorLanes;
            }
            set
            {
                // An unchanged flag returns early.
                if (this._fieldCheckIntegrityForAllConveyorLanes.Equals(value))
                {
                    return;
                }
                // Same transaction and retry sequence as the other cached setters.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // Sends the flag for this recipe's OID.
                            this.GetChannel().set_CheckIntegrityForAllConveyorLanes(this.OID, value);
                            // Records the previous flag for rollback before the field changes.
                            this.RollbackManager.Set(this._fieldCheckIntegrityForAllConveyorLanes, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.Recipe_CheckIntegrityForAllConveyorLanes, this);
                            this._fieldCheckIntegrityForAllConveyorLanes = value;
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors.
                            Logger.DoLog("Recipe:bool CheckIntegrityForAllConveyorLanes: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
            }
        }

        #endregion "CheckIntegrityForAllConveyorLanes"

        #endregion Primitive Methods

        #region Methods

        /// <summary>
        /// QuantityUnlimited is an extension of lot size for setting the ugly -1 if this is set to true. When changed from true to false it
        /// will set the LotSize to 1.
        /// </summary>
        [Documentation(
            "QuantityUnlimited is an extension of lot size for setting the ugly -1 if this is set to true. When changed from true to false it will set the LotSize to 1.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        [System.ComponentModel.DefaultValue(true)]
        public bool QuantityUnlimited
        {
            // Not cached: every read makes its own server call inside the retry loop.
            get
            {
                // Starts as false, so false is returned if the loop ends without a successful
                // read.
                var instance = false;
                // The counter advances only through the helper calls, as in the setters.
                for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                            continue;
                        }
                        // The server's answer is taken as it is; nothing here combines it with a
                        // local field.
                        instance = this.GetChannel().get_QuantityUnlimited(this.OID);
                        // A successful read sets back the alive flag just as a successful write
                        // does.
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("Recipe:bool QuantityUnlimited: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                // Returns the server value, or the false default if no attempt succeeded.
                return instance;
            }
            set
            {
                // This setter has no equality check and creates no rollback entry, so every
                // assignment, even of the current value, makes a server call.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                                continue;
                            }
                            // Only the server is written; no local copy is kept.
                            this.GetChannel().set_QuantityUnlimited(this.OID, value);
                            this.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException communicationException)
                        {
                            // Retries after a communication failure.
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            // Logs and rethrows unexpected errors, which also skips the
                            // business-rule call below.
                            Logger.DoLog("Recipe:bool QuantityUnlimited: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    // Commits once the loop has ended.
                    scope.Commit();
                }
                // Runs after the using block has closed, that is after Commit; an exception thrown
                // inside the block means this line is never reached.
                this.OnBusinessRuleCheckSetQuantityUnlimited();
            }
        }

        /// <summary>
        /// Get the type of the Board2 conveyor lane. This is just opposite of the Board1 Conveyor Lane selected.
        /// </summary>
        [Documentation("Get the type of the Board2 conveyor lane. This is just opposite of the Board1 Conveyor Lane selected.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(false)]
        [System.ComponentModel.DefaultValue(Business.Types.ConveyorLaneType.RightLane)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType ConveyorLane2
        {
            // Read-only and not cached: each read asks the server.
            get
            {
                // Starts as Undefined, which is returned if no attempt succeeds.
                var instance = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ConveyorLaneType.Undefined;
                for (var iRetryAttemptCount = 0; iRetryAttemptCount < this.SessionInstance.MaxNumberOfRetryAttempts;)
                {
                    try
                    {
                        if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref iRetryAttemptCount);
                            continue;
                        }
                        // The server returns the lane as an integer, which is cast to
                        // ConveyorLaneType here without a range check.
                        instance = (Business.Types.ConveyorLaneType)this.GetChannel().get_ConveyorLane2_Int(this.OID);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, communicationException, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttemptCount, socketException, this.SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        // Logs and rethrows unexpected errors.
                        Logger.DoLog("Recipe:ProxyBizTypes.ConveyorLaneType ConveyorLane2: Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                // Returns the lane read from the server, or Undefined when the loop ended without
                // a successful read.
                return instance;
            }
        }

        #endregion Methods
    }
}
