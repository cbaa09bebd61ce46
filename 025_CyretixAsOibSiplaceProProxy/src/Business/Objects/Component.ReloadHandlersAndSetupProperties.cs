/*
 * Keeps a component proxy in step with a remote service by reloading its state and sending every
 * local change to the server. Reload and all six scalar property setters use the same retry loop.
 * When SessionInstance reports the service down, the loop asks ReliableChannelHelper to check the
 * connection. Otherwise it calls the channel with this object's OID and marks the service alive on
 * success. The handlers forward add, remove, clear, swap and move events on barcodes, external
 * links, reserve types and comments to matching channel calls, each inside a TransactionScope that
 * is committed only after the call returns.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.ComponentModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;


    /// <summary>
    ///  Holds component information such as barcodes, external links, reserve types and comments.
    /// </summary>
    public sealed partial class Component: ServerObjectBase, IRestrictionObjectBase {
 
        /// <summary>
        /// Reloads this instance from the server.
        /// </summary>
        public override void Reload() {
            // The for header never advances i. The loop ends only through break after a successful
            // load, through a rethrown exception, or when the helpers raise i through the ref
            // argument to SessionInstance.MaxNumberOfRetryAttempts. For example, with a maximum of
            // 3, if each handled failure raised i by one, the third failed attempt would end the
            // loop without loading anything.
            for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                try {
                    // While the session reports the service down, no load is attempted. During
                    // initialization the call is tried regardless of the alive flag.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                        // The connection check may change i through the ref parameter. The
                        // continue then re-tests the loop condition and the alive flag before any
                        // channel call is made.
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        continue;
                    }

                    //send an object by value to the service and return an object by value as well.
                    var item = GetChannel().LoadNi(OID);
                    // LoadNi returns this object's data by value for the OID, and LoadData applies
                    // it locally. A communication error from either step sends control to the
                    // catch blocks, and the whole load starts again on the next pass.
                    LoadData(item);

                    // The alive flag lives on SessionInstance, so the property setters below share
                    // it. Setting it after a successful round trip lets their next call skip the
                    // connection check.
                    SessionInstance.IsServiceAlive = true;

                    break;
                }
                catch (CommunicationException e) {
                    // The exception is not rethrown here. The loop runs again unless the helper
                    // throws or raises i to the retry limit.
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch (SocketException e) {
                    // Socket failures take the same path as communication failures, with the
                    // counter passed by reference.
                    ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                }
                catch(Exception e) {
                    // Any other exception is logged and rethrown unchanged, ending the retries at
                    // once.
                    Logger.DoLog("Component.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Links a barcode added to the local list to this component on the server, sending both
        /// OIDs. The item is passed to ValidateObjectSessionInstances before the channel call,
        /// inside the scope. The cast throws InvalidCastException if the item is not a Barcode. The
        /// handler returns -1 whatever the server does.
        /// </summary>
        private int OnBarcodesAdding(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                ValidateObjectSessionInstances(args.Item);

                GetChannel().BarcodesAdd(OID, ((Barcode)args.Item).OID);

                // Commit is reached only if the channel call returned. An exception skips it, and
                // the using block disposes the scope without committing.
                scope.Commit();
            }

            return result;
        }

        /// <summary>
        /// The server removes barcodes by position, not by OID, so the index is looked up in the
        /// local Barcodes list. Local and server ordering must match, or a different entry is
        /// removed.
        /// </summary>
        private int OnBarcodesRemoving(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().BarcodesRemove(OID, Barcodes.IndexOf((Barcode)args.Item));

                scope.Commit();
            }

            return result;
        }

        /// <summary>
        /// Clears all barcodes of this component in a single channel call, with no per-item
        /// validation.
        /// </summary>
        private int OnBarcodesClearing(object sender, ListChangeArgs args) {
            var result = -1;
            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().BarcodesClear(OID);
                scope.Commit();
            }
            return result;
        }
    
        /// <summary>
        /// Value1 and Value2 go to BarcodesSwap unchanged and in that order. No bounds check is
        /// made here.
        /// </summary>
        private int OnBarcodesSwapping(object sender, ListChangeArgs args) {
            var result = -1;
            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().BarcodesSwap(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return result;
        }
    
        /// <summary>
        /// Value1 and Value2 are passed to BarcodesMove in that order, with no local checks.
        /// </summary>
        private int OnBarcodesMoving(object sender, ListChangeArgs args) {
            var result = -1;
            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().BarcodesMove(OID, args.Value1, args.Value2);
                scope.Commit();
            }
            return result;
        }
    
        /// <summary>
        /// Reserve types form a dictionary whose values are FeederOffset objects. Both key and
        /// value are validated, then sent to the server by OID. The key is cast to ObjectBase, so a
        /// key that does not derive from ObjectBase throws InvalidCastException before any channel
        /// call.
        /// </summary>
        private int OnReserveTypesAdding(object sender, DictionaryChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                ValidateObjectSessionInstances(args.Key);
                ValidateObjectSessionInstances(args.Value);
                GetChannel().ReserveTypesAdd(OID, ((ObjectBase)args.Key).OID, ((FeederOffset)args.Value).OID);
                scope.Commit();
            }
            // The business-rule check runs after the scope has committed and outside it, so it
            // runs only once the server call has succeeded. An exception from the channel call
            // skips it.
            OnReserveTypesAddingBusinessRuleCheck(args);

            return result;
        }

        /// <summary>
        /// Removal sends the key's OID rather than a position, so dictionary order does not matter
        /// here, unlike the list remove handlers.
        /// </summary>
        private int OnReserveTypesRemoving(object sender, DictionaryChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().ReserveTypesRemove(OID, ((ObjectBase)args.Key).OID);
                scope.Commit();
            }
            // As with adding, the rule check runs only after the server removal has been
            // committed.
            OnReserveTypesRemovingBusinessRuleCheck(args);

            return result;
        }

        /// <summary>
        /// Clears all reserve types of this component on the server in one call.
        /// </summary>
        private int OnReserveTypesClearing(object sender, DictionaryChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().ReserveTypesClear(OID);
                scope.Commit();
            }

            return result;
        }
 
        /// <summary>
        /// Comments are keyed by int and hold strings, and both are unboxed by cast. A key of
        /// another type throws InvalidCastException. This is the only handler that returns the
        /// server's answer: it returns what CommentsAdd2 gives back instead of -1.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                result = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);

                scope.Commit();
            }

            return result;
        }

        /// <summary>
        /// Removes the comment by its int key, so no local index lookup is needed.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().CommentsRemove(OID, (int)args.Key);

                scope.Commit();
            }

            return result;
        }

        /// <summary>
        /// Clears every comment of this component in one channel call.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args) {
            var result = -1;
            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().CommentsClear(OID);
                scope.Commit();
            }
            return result;
        }

        /// <summary>
        /// Works like the barcode add handler: the link is validated first, then its OID is sent
        /// together with this component's OID. The cast throws if the item is not an ExternalLink.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                ValidateObjectSessionInstances(args.Item);

                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);

                scope.Commit();
            }

            return result;
        }

        private int OnExternalLinksRemoving(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                // As with barcodes, the server removes by position. The index is taken from the
                // local ExternalLinks list, whose order must match the server's.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));

                scope.Commit();
            }

            return result;
        }
    
        /// <summary>
        /// Clears all external links of this component in one call.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksClear(OID);
                scope.Commit();
            }
            return result;
        }
    
        /// <summary>
        /// Value1 and Value2 go to ExternalLinksSwap unchanged and in that order.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);

                scope.Commit();
            }

            return result;
        }
    
        /// <summary>
        /// Value1 and Value2 go to ExternalLinksMove unchanged and in that order.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args) {
            var result = -1;

            using(var scope = new TransactionScope(SessionInstance)) {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);

                scope.Commit();
            }

            return result;
        }

        /// <summary>
        /// Bit-packed values corresponding to t_COProperties (View them in VB's object browser), which affect how 
        /// the component will be placed on a board.  Default: CO_GLUE | CO_PLACE/3 (Glue and Place). 
        /// </summary>
        [Documentation(
            @"Bit-packed values corresponding to t_COProperties (View them in VB's object browser), which affect how the component will be placed on a board.  Default: CO_GLUE | CO_PLACE/3 (Glue and Place).")]
        [Model(true)]
        [DefaultValue(3)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ActionProperties {
            // The getter returns the cached field and makes no server call.
            get { return _fieldActionProperties; }
            set {
                //Only execute if value changes
                if(_fieldActionProperties.Equals(value)) return;

                // An equal value has already returned above, so a scope and a network call happen
                // only on a real change. The whole retry loop runs inside one TransactionScope,
                // which is committed after the loop.
                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server is told first. If this call throws, neither the rollback
                            // record nor the field has changed yet.
                            GetChannel().set_ActionProperties(OID, value);
                            // This must come before the assignment below. RollbackManager.Set
                            // receives the field while it still holds the old value, along with
                            // the property id and this object.
                            RollbackManager.Set(_fieldActionProperties, PropertyId.Component_ActionProperties, this);
                            _fieldActionProperties = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            // Errors other than communication and socket errors are logged and
                            // rethrown. The scope is then disposed without reaching Commit.
                            Logger.DoLog("Component:int ActionProperties: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // Commit follows the loop and is reached only when no exception escaped it.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Limits the number of feeders an optimizer will configure per component in a setup.  This is 
        /// useful if, for example, you only have one reel of a particular component available.  In this case, 
        /// you would set the MaxSetupCount = '1'.
        /// </summary>
        [Documentation("Limits the number of feeders an optimizer will configure per component in a setup.  This is useful if, for example, you only have one reel of a particular component available.  In this case, you would set the MaxSetupCount = '1'.")]
        [Model(true)]
        [RangeValue(1, 999)]
        [DefaultValue(10)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MaxSetupCount {
            // RangeValue(1, 999) and DefaultValue(10) are attributes only. The setter sends any
            // int to the server unchanged, so 0 and 1000 follow the same path as 1.
            get { return _fieldMaxSetupCount; }
            set {
                //Only execute if value changes
                if(_fieldMaxSetupCount.Equals(value)) return;

                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // Same order as ActionProperties: server call, then the old value goes
                            // to RollbackManager, then the field is assigned.
                            GetChannel().set_MaxSetupCount(OID, value);
                            RollbackManager.Set(_fieldMaxSetupCount, PropertyId.Component_MaxSetupCount, this);
                            _fieldMaxSetupCount = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Component:int MaxSetupCount: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // Commit follows the loop; a rethrown error skips it.
                    scope.Commit();
                }
            }
        }
 
        /// <summary>
        /// Barcodes can uniquely identify a board, components for re-supply, or track location.  This 
        /// property enables you to work with the BarcodeCollection to which you may add, remove, etc. 
        /// different barcodes.
        /// </summary>
        [Documentation(
            @"Barcodes can uniquely identify a board, components for re-supply, or track location.  This property enables you to work with the BarcodeCollection to which you may add, remove, etc. different barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("Barcode", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<Barcode> Barcodes {
            // There is no setter, so callers can only change the list's contents, not replace the
            // list.
            get => _fieldBarcodes;
        }

        /// <summary>
        /// Accesses a list of allowed waffle pack trays and feeder reserves for a particular 
        /// component/component shape.
        /// </summary>
        [Documentation(@"Accesses a list of allowed waffle pack trays and feeder reserves for a particular component/component shape.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("IReserveType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
        [CollectionType("FeederOffset", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<IReserveType, FeederOffset> ReserveTypes {
            // There is no setter, so callers change entries only, not the dictionary itself.
            get => _fieldReserveTypes; }

        /// <summary>
        /// Sets the number of components per reel to support slice detection.  Note:This property 
        /// assumes you will be working with reels with a known number of components (e.g., new 
        /// reels).  An information message with be generated towards the end of the reel to ensure 
        /// easy splicing.
        /// </summary>
        [Documentation("Sets the number of components per reel to support slice detection.  Note:This property assumes you will be working with reels with a known number of components (e.g., new reels).  An information message with be generated towards the end of the reel to ensure easy splicing.")]
        [Model(true)]
        [RangeValue(0, 999999)]
        [DefaultValue(0)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ComponentsPerReel {
            // The getter returns the cached field. The setter sends any int, including values
            // outside RangeValue(0, 999999), unchanged.
            get { return _fieldComponentsPerReel; }
            set {
                //Only execute if value changes
                if(_fieldComponentsPerReel.Equals(value)) return;

                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server call comes before the rollback record and the field
                            // update, so a failed call leaves both as they were.
                            GetChannel().set_ComponentsPerReel(OID, value);
                            RollbackManager.Set(_fieldComponentsPerReel, PropertyId.Component_ComponentsPerReel, this);
                            _fieldComponentsPerReel = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Component:int ComponentsPerReel: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }
    
        /// <summary>
        /// Related to traceability, this flag turns on/off validation of component barcodes.  
        /// Prior to 1.3, users would need to delete the barcodes to prevent checking them.  Now, 
        /// the flag enables you to define the barcode data and turn on the validation 
        /// separately. 
        /// </summary>
        [Documentation(@"Related to traceability, this flag turns on/off validation of component barcodes.  Prior to 1.3, users would need to delete the barcodes to prevent checking them.  Now, the flag enables you to define the barcode data and turn on the validation separately.")]
        [Model(true)]
        [DefaultValue(ValidationMode.None)]
        public ValidationMode ValidationMode {
            // The getter returns the cached enum value without a server call.
            get { return _fieldValidationMode; }
            set {
                //Only execute if value changes
                if(_fieldValidationMode.Equals(value)) return;

                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The enum goes over the wire as its underlying int through the _Int
                            // variant of the channel setter.
                            GetChannel().set_ValidationMode_Int(OID, (int)value);
                            // RollbackManager receives the old enum value itself, not its int
                            // form.
                            RollbackManager.Set(_fieldValidationMode, PropertyId.Component_ValidationMode, this);
                            _fieldValidationMode = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Component:ProxyBizTypes.ValidationMode ValidationMode: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Enables IComponent and IComponentShape to work with a reject feeder.  
        /// Reject feeders function as a storage area for components that fail vision sytem inspections 
        /// can be transferred for safe keeping, as a opposed to the reject bin, where the components 
        /// may be damaged.  Once a component is moved to a reject feeder, users can collect them and 
        /// return them to the manufacturer.  You cannot pick up components from a reject feeder.
        /// Default: false
        /// </summary>
        [Documentation(@"Enables IComponent and IComponentShape to work with a reject feeder.  Reject feeders function as a storage area for components that fail vision sytem inspections  can be transferred for safe keeping, as a opposed to the reject bin, where the components may be damaged.  Once a component is moved to a reject feeder, users can collect them and return them to the manufacturer.  You cannot pick up components from a reject feeder. Default: false")]
        [Model(true)]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool RejectFeeder {
            // The getter returns the cached flag. The setter follows the shared sequence and
            // returns at once when the flag already has the requested value.
            get { return _fieldRejectFeeder; }
            set {
                //Only execute if value changes
                if(_fieldRejectFeeder.Equals(value)) return;

                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server accepts the new flag before the old one goes to
                            // RollbackManager and the field changes.
                            GetChannel().set_RejectFeeder(OID, value);
                            RollbackManager.Set(_fieldRejectFeeder, PropertyId.Component_RejectFeeder, this);
                            _fieldRejectFeeder = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Component:bool RejectFeeder: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Flag that enables dipping for a Component
        /// </summary>

        [Documentation("Flag that enables dipping for a Component")]
        [Model(true)]
        [DefaultValue(false)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool DippingActive {
            // The getter returns the cached flag without a server call.
            get { return _fieldDippingActive; }
            set {
                //Only execute if value changes
                if(_fieldDippingActive.Equals(value)) return;

                using(var scope = new TransactionScope(SessionInstance)) {
                    for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server call precedes the rollback record and the field update,
                            // as in the other setters.
                            GetChannel().set_DippingActive(OID, value);
                            RollbackManager.Set(_fieldDippingActive, PropertyId.Component_DippingActive, this);
                            _fieldDippingActive = value;

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Component:bool DippingActive: Got exception!", Logger.LogLevel.ERROR, e);
                            throw;
                        }
                    }

                    // Commit follows the loop; an exception rethrown from it skips the commit.
                    scope.Commit();
                }
            }
        }
    }
}
