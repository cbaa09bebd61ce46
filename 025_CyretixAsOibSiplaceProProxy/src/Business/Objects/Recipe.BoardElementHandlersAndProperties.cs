/*
 * Implements the Recipe proxy's collection change handlers and model properties, sending each
 * change to the server channel keyed by the recipe's OID. Every handler and every property setter
 * opens a TransactionScope on SessionInstance and calls Commit only at the end of its work. The
 * scalar and Setup setters share one pattern: skip unchanged values, retry the channel call while
 * ReliableChannelHelper tracks attempts and service liveness, record the previous value with
 * RollbackManager, then update the cached field. Getters read cached fields, and Setup is resolved
 * lazily from a stored identifier.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    /// <summary>
    /// Describes a particular circuit board type or a board that consists of multiple types of circuit boards duplicated side by side on a single carrier.  Recipe objects are used to reference Setup objects for a board job, to produce a given board or boards used in a given job.
    /// </summary>
    public sealed partial class Recipe : ServerObjectBase, IReferableNamedObject
    {
        #region collection handling
        /// <summary>
        /// Tells the server to remove the board element at the position it currently holds in
        /// BoardElements. The channel receives an index, not the element's OID. That index is read
        /// from the local list when this handler runs, so it matches the server's position only
        /// while the item is still in BoardElements.
        /// </summary>
        private int OnBoardElementsRemoving(object sender, ListChangeArgs args)
        {
            // Every handler in this region returns this fixed -1; nothing in the body changes it.
            int ret = -1;
            // If the channel call throws, the exception leaves the using block before Commit, so
            // the scope is disposed without being committed.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BoardElementsRemove(OID, BoardElements.IndexOf((BoardElement)args.Item));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Clears the whole BoardElements list on the server with one call that carries only the
        /// recipe's OID; no per-item data is sent.
        /// </summary>
        private int OnBoardElementsClearing(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BoardElementsClear(OID);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Forwards both positions from args unchanged, so Value1 and Value2 must already be
        /// indexes in the server's ordering of BoardElements. For example, Value1 = 0 and Value2 =
        /// 2 exchange the first and third elements.
        /// </summary>
        private int OnBoardElementsSwapping(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BoardElementsSwap(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Passes Value1 and Value2 through as given; this handler does not decide which is the
        /// source and which is the target, BoardElementsMove on the channel does.
        /// </summary>
        private int OnBoardElementsMoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().BoardElementsMove(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Adds a board element to the second-lane list by sending only its OID.
        /// ValidateObjectSessionInstances checks the item's session inside the scope before
        /// anything is sent.
        /// </summary>
        private int OnBoard2ElementsAdding(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                // The item must be a BoardElement; any other type fails this cast before the
                // channel is called, so nothing is committed.
                GetChannel().Board2ElementsAdd(OID, ((((BoardElement)args.Item).OID)));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Same index rule as the first-lane remove handler: the position is looked up in
        /// Board2Elements, not BoardElements, while the item is still there.
        /// </summary>
        private int OnBoard2ElementsRemoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().Board2ElementsRemove(OID, Board2Elements.IndexOf((BoardElement)args.Item));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Clears only the second-lane list on the server; BoardElements is untouched.
        /// </summary>
        private int OnBoard2ElementsClearing(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().Board2ElementsClear(OID);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Value1 and Value2 are positions in Board2Elements and are sent as given.
        /// </summary>
        private int OnBoard2ElementsSwapping(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().Board2ElementsSwap(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Moves within Board2Elements using the two positions from args unchanged.
        /// </summary>
        private int OnBoard2ElementsMoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().Board2ElementsMove(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Sends the wafer level package element's OID after the session check. The cast requires a
        /// WaferLevelPackageBoardElement, not a plain BoardElement.
        /// </summary>
        private int OnWaferLevelPackageBoardElementsAdding(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().WaferLevelPackageBoardElementsAdd(OID, ((((WaferLevelPackageBoardElement)args.Item).OID)));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Removal is by the index the item currently holds in WaferLevelPackageBoardElements, so
        /// it depends on the item still being in that list.
        /// </summary>
        private int OnWaferLevelPackageBoardElementsRemoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().WaferLevelPackageBoardElementsRemove(OID, WaferLevelPackageBoardElements.IndexOf((WaferLevelPackageBoardElement)args.Item));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Clears the wafer level package element list on the server in a single call.
        /// </summary>
        private int OnWaferLevelPackageBoardElementsClearing(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().WaferLevelPackageBoardElementsClear(OID);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Swaps two positions in the wafer level package list, passed straight through from args.
        /// </summary>
        private int OnWaferLevelPackageBoardElementsSwapping(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().WaferLevelPackageBoardElementsSwap(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Moves within the wafer level package list using Value1 and Value2 as given.
        /// </summary>
        private int OnWaferLevelPackageBoardElementsMoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().WaferLevelPackageBoardElementsMove(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Links an external link to the recipe by OID after checking that it belongs to this
        /// session. The item must be an ExternalLink or the cast throws before the server call.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((((ExternalLink)args.Item).OID)));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Removes the external link by its current position in ExternalLinks. The index is taken
        /// from the local list, not from the link's OID.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Clears every external link of this recipe on the server.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Swaps two external link positions exactly as given in args.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Moves an external link between the two positions given in args.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int ret = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return ret;
        }
        #endregion collection handling

        #region properties
        /// <summary>
        /// Gets / Sets Conveyor lane type (normal/double, synchronous/asynchronous, ...)
        /// </summary>
        [DefaultValue(ConveyorLaneType.RightLane)]
        [Documentation("Conveyor lane type (normal/double, synchronous/asynchronous, ...)")]
        [Model(true)]
        public ConveyorLaneType ConveyorLane
        {
            get
            {
                // Returns the cached value without contacting the server.
                return _fieldConveyorLane;
            }
            
            // The server is updated first; RollbackManager gets the old value and the field is
            // updated only after the channel call succeeds. A failed call therefore leaves the
            // local value unchanged.
            set
            {
                // Setting the value it already holds does nothing: no transaction, no server call
                // and no rollback entry.
                if (_fieldConveyorLane.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // The loop header has no increment. The attempt counter only changes through
                    // the ref parameters of ForceCheckAlive and HandleCommunicationError, so those
                    // helpers decide how many tries are made.
                    for(int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the service is marked down and the session is not
                            // initializing, the channel is not called. The helper is asked to
                            // check liveness, and then the loop starts over.
                            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // The channel takes the lane type as its Int32 value, so the enum is
                            // cast here.
                            GetChannel().set_ConveyorLane_Int(OID, ((Int32)(value)));
                            // Records the value from before this call, because _fieldConveyorLane
                            // has not been overwritten yet.
                            RollbackManager.Set(_fieldConveyorLane, PropertyId.Recipe_ConveyorLane, this);
                            _fieldConveyorLane = value;
                            // A successful call marks the service alive again so that later calls
                            // skip the liveness check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            // Communication and socket failures are retried through the helper;
                            // they are not rethrown here.
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            // Any other exception is logged and rethrown, which leaves the using
                            // block without Commit.
                            Logger.DoLog("Recipe:ProxyBizTypes.ConveyorLaneType ConveyorLane: Got exception!",Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets / Sets Links to relevant Setup object, which describes the equipment needed to produce boards in a job.  Use this type of link to maintain a live connection to a Setup.Note: The 'Start' Setup object, associated with a Job, is an object from which an optimizer reads the configuration information about equipment available to produce a board or boards based on the stations in the line.  The Result Setup, associated with a Recipe, is the object to which an optimizer writes optimized equipment configuration information.
        /// </summary>
        [Documentation("Links to relevant Setup object, which describes the equipment needed to produce boards in a job.  Use this type of link to maintain a live connection to a Setup.Note: The 'Start' Setup object, associated with a Job, is an object from which an optimizer reads the configuration information about equipment available to produce a board or boards based on the stations in the line.  The Result Setup, associated with a Recipe, is the object to which an optimizer writes optimized equipment configuration information.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public Setup Setup
        {
            // Resolves the Setup lazily. When nothing is cached but the stored identifier is
            // loaded, the object is fetched or created from the session and cached. When the
            // identifier is not loaded, the getter returns null.
            get
            {
                try
                {
                    if (_fieldSetup == null)
                    {
                        if ((_fieldSetupId.IsLoaded))
                        {
                            // The result is cached, so later reads return the same instance until
                            // the setter replaces it.
                            _fieldSetup = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Setup>(SessionInstance, _fieldSetupId);
                        }
                    }
                    return _fieldSetup;
                }
                catch(Exception e)
                {
                    // Resolution errors are logged and rethrown.
                    Logger.DoLog("Recipe:ProxyBiz.Setup Setup: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            
            // Sends the new reference to the server and then records the previous Setup for
            // rollback. Both the link and the unlink path use PropertyId.Recipe_SetupRef.
            set
            {
                // Returns early when the cached Setup already equals value. It also returns early
                // when null is assigned and no identifier is loaded, because the recipe has no
                // link to clear.
                if((_fieldSetup != null && _fieldSetup.Equals(value)) 
                    || (!_fieldSetupId.IsLoaded && value == null))
                {
                    return;
                }
                // The new Setup's session is checked before the transaction starts.
                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for(int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // A non-null value is sent by its OID through set_SetupRef; null goes
                            // through set_Setup instead.
                            if(value != null)
                            {
                                GetChannel().set_SetupRef(OID, value.OID);
                                // Reading the Setup getter here, before SetOID, resolves the
                                // previous Setup from the old identifier. Moving this after SetOID
                                // would record the new object as the rollback value.
                                _fieldSetup = Setup;
                                // The identifier is switched to the new OID only after the
                                // previous object has been captured.
                                _fieldSetupId.SetOID(value.OID, SessionInstance);
                                // RollbackManager receives the previous Setup, which is null when
                                // none was linked.
                                RollbackManager.Set(_fieldSetup, PropertyId.Recipe_SetupRef, this);
                                _fieldSetup = value;
                            }
                            else
                            {
                                GetChannel().set_Setup(OID, null);
                                // Captures the previous Setup through the getter while the old
                                // identifier is still in place.
                                _fieldSetup = Setup;
                                // The identifier is reset to 0 to mark that no Setup is linked.
                                _fieldSetupId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldSetup, PropertyId.Recipe_SetupRef, this);
                                _fieldSetup = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("Recipe:ProxyBiz.Setup Setup: Got exception!",Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets / Sets Time in milliseconds required to produce one board that is referenced by the recipe. Calculated by the optimizer.  Default: 0.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("Time in milliseconds required to produce one board that is referenced by the recipe. Calculated by the optimizer.  Default: 0.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int RecipeCycleTime
        {
            get
            {
                return _fieldRecipeCycleTime;
            }
            
            // Same sequence as the other scalar setters: compare, call set_RecipeCycleTime, record
            // the old value, then store the new one.
            set
            {
                // Assigning the current cycle time, for example 0 when the field holds 0, returns
                // before any transaction is opened.
                if (_fieldRecipeCycleTime.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for(int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // The new value is sent to the server as is; this setter applies no
                            // range check of its own.
                            GetChannel().set_RecipeCycleTime(OID, value);
                            RollbackManager.Set(_fieldRecipeCycleTime, PropertyId.Recipe_RecipeCycleTime, this);
                            _fieldRecipeCycleTime = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("Recipe:int RecipeCycleTime: Got exception!",Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets Returns the Comments
        /// </summary>
        [Documentation("Returns the Comments")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            get
            {
                // Only a getter exists, so callers change the dictionary's contents and never
                // replace the dictionary object.
                return _fieldComments;
            }
        }

        /// <summary>
        /// Gets / Sets Attribute that signals, that trace data has to be generated in the board production process. Default for this value is the attribute 'RequiresTraceInformation' in the board. The generation of trace data requires a license for the traceability system and forced setup verification which can be enabled in the station setup.
        /// </summary>
        [DefaultValue(false)]
        [Documentation("Attribute that signals, that trace data has to be generated in the board production process. Default for this value is the attribute 'RequiresTraceInformation' in the board. The generation of trace data requires a license for the traceability system and forced setup verification which can be enabled in the station setup.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool GenerateTraceInformation
        {
            get
            {
                return _fieldGenerateTraceInformation;
            }
            
            // Uses the same retry, rollback and update order as ConveyorLane, with the bool sent
            // directly to set_GenerateTraceInformation.
            set
            {
                if (_fieldGenerateTraceInformation.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for(int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // The server call comes before the rollback entry, so a thrown
                            // exception leaves the cached flag and the rollback log unchanged.
                            GetChannel().set_GenerateTraceInformation(OID, value);
                            RollbackManager.Set(_fieldGenerateTraceInformation, PropertyId.Recipe_GenerateTraceInformation, this);
                            _fieldGenerateTraceInformation = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("Recipe:bool GenerateTraceInformation: Got exception!",Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets returns the collection of BoardElements
        /// </summary>
        [Documentation("The collection of boards, which are produced on one conveyor lane and the geometrical arrangement.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("BoardElement", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<BoardElement> BoardElements
        {
            get
            {
                // The list instance is fixed; callers change its contents, and
                // BoardElements.IndexOf supplies the indexes for the remove handler.
                return _fieldBoardElements;
            }
        }

        /// <summary>
        /// Gets returns the collection of BoardElements
        /// </summary>
        [Documentation("An additional collection of boards, which are produced on a second conveyor lane in case of the dual synchronous conveyor mode.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("BoardElement", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<BoardElement> Board2Elements
        {
            get
            {
                // Board2Elements is a separate list from BoardElements and has its own set of
                // channel calls in the handlers above.
                return _fieldBoard2Elements;
            }
        }

        /// <summary>
        /// Gets / Sets Average Utilization of the line (Result of the optimization).
        /// </summary>
        [RangeValue(-1, 1)]
        [DefaultValue(-1)]
        [Documentation("Average Utilization of the line (Result of the optimization).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double AverageUtilization
        {
            get
            {
                return _fieldAverageUtilization;
            }
            
            // The RangeValue attribute only declares the range -1 to 1. This setter does not
            // enforce it and sends whatever value it receives.
            set
            {
                // Uses double.Equals, so assigning 0.5 when the field already holds 0.5 returns
                // early. NaN also equals NaN under this comparison, so assigning NaN twice sends
                // it only once.
                if (_fieldAverageUtilization.Equals(value))
                {
                    return;
                }
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for(int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // The value is already a double, so the cast does not change it.
                            GetChannel().set_AverageUtilization(OID, ((Double)(value)));
                            RollbackManager.Set(_fieldAverageUtilization, PropertyId.Recipe_AverageUtilization, this);
                            _fieldAverageUtilization = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch (SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, e, SessionInstance);
                        }
                        catch(Exception e)
                        {
                            Logger.DoLog("Recipe:double AverageUtilization: Got exception!",Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Gets Contains general operation information for the station software.
        /// </summary>
        [Documentation("Contains general operation information for the station software.")]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public AdditionalOperationInformation AdditionalOperationInformation
        {
            get
            {
                // Read-only: the composite object is returned as cached and cannot be replaced
                // through this property.
                return _fieldAdditionalOperationInformation;
            }
        }
        #endregion properties
    }
}
