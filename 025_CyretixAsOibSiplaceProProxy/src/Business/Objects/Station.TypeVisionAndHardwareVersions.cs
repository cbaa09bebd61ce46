/*
 * Reads and writes a station's type, vision settings and hardware-version settings through a
 * remote service channel keyed by the station's OID, and answers one configuration query. Every
 * property accessor runs the same retry loop. If the session reports the service down and is not
 * initializing, it asks ReliableChannelHelper to re-check liveness and loops again. Otherwise it
 * calls the channel, marks the service alive and exits. Communication and socket exceptions go to
 * a shared handler that takes the attempt counter by reference, while any other exception is
 * logged and rethrown. Writes and ConfiguredFor run inside a TransactionScope that is committed
 * after the loop, and the StaticVisionSystem link is also cached locally and recorded with
 * RollbackManager when it changes.
 */
using System;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    public sealed partial class Station : Architecture.BaseClasses.ServerObjectBase, IDownloadableDevice, IRestrictionTargetBase {

        /// <summary>
        /// Reads the station's type from the server; it can be assigned only while it is still
        /// null. Assigning the current value, or null when it is already null, does nothing, and
        /// assigning a different type once one exists throws.
        /// </summary>
        [Model(false)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StationType Type {
            get {
                // Stays null both when the server reports no type and when the loop ends without a
                // successful call.
                var retObj = default(StationType);
                var serverObj = default(Contracts.Data.Business.Objects.StationType);

                var retryAttempts = 0;
                // The counter changes only through the two helper calls that take it by reference.
                // The loop ends on a successful call (break), on an exception rethrown from the
                // generic catch, or once the counter reaches MaxNumberOfRetryAttempts.
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        // While the session is initializing, calls go ahead even if the service is
                        // flagged as down. Otherwise a liveness check runs first and the loop
                        // restarts without calling the channel.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            // The helper may change the counter through the ref argument; continue
                            // then re-tests both the loop bound and the alive flag before any
                            // channel call.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // The Ni getter returns the server-side contract object, not the proxy;
                        // conversion to the proxy type happens after the loop.
                        serverObj = GetChannel().get_TypeNi(OID);
                        // A successful call is taken as proof that the service is reachable, which
                        // clears any earlier down flag for the whole session.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        // Network failures go to the shared handler with the counter by reference;
                        // the loop tries again only while the counter is still below the maximum.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        // Any exception that is not a communication or socket failure is never
                        // retried: it is logged with the property's name and rethrown unchanged to
                        // the caller.
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBiz.StationType Type: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                if (!ReferenceEquals(serverObj, null)) {
                    // Converts the server contract object into this session's proxy StationType; a
                    // null server result skips this and the getter returns null.
                    retObj = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.StationType, StationType>(SessionInstance, serverObj);
                }
                return retObj;
            }
            set {
                // Reading Type here is a full server round trip through the getter above,
                // including its retry loop.
                var currObj = Type;

                // No change needed: same type already set, or both null. Example: current A and
                // value A return here, and current null with value null returns here, both before
                // any transaction is opened.
                if ((currObj != null && currObj.Equals(value))
                   || (currObj == null && value == null)) {
                    return;
                }

                ValidateObjectSessionInstances(value);

                // Set-once rule: this re-reads Type from the server and throws if any type exists.
                // Example: current A and value B pass the equality test above but stop here with
                // an ArgumentException.
                if (Type != null) {
                    throw new ArgumentException("Attempting to re-initialize object type [Station] error. This type of object can only be initialized once.");
                }

                // The write runs in a transaction scope. If an exception escapes the loop, Commit
                // is skipped and the using block disposes the scope uncommitted.
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    //** Begin Business Logic Item Code
                    var retryAttempts = 0;
                    // Same retry loop as the getter, now inside the scope.
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            if (!ReferenceEquals(value, null)) {
                                // Only the OID of the new type is sent; set_TypeRef links by
                                // identifier rather than sending the object.
                                GetChannel().set_TypeRef(OID, value.OID);
                            }
                            else {
                                GetChannel().set_Type(OID, null);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBiz.StationType Type: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    //** End Business Logic Item Code

                    scope.Commit();
                }
            }
        }


        /// <summary>
        /// Plain integer passed straight through to the server. The getter yields 0 if no call
        /// succeeds, and the setter has no equality check, so every assignment is sent, even an
        /// unchanged value.
        /// </summary>
        [Model(false)]
        public int VisionAnalysisType {
            get {
                var retObj = 0;

                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // Value comes straight from the channel with no conversion or caching.
                        retObj = GetChannel().get_VisionAnalysisType(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:int VisionAnalysisType: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }
            set {
                // Same retry pattern as the getter, wrapped in a transaction scope that is
                // committed once the loop exits without an escaping exception.
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    //** Begin Business Logic Item Code
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // Each assignment costs one server call; nothing is remembered
                            // locally.
                            GetChannel().set_VisionAnalysisType(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:int VisionAnalysisType: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    //** End Business Logic Item Code

                    scope.Commit();
                }
            }
        }


        /// <summary>
        /// A link to a StaticVisionSystem object, which that stores SIPLACE Pro placement machine vision data (e.g., Component and Fiducial) from cameras.
        /// </summary>
        [Documentation("A link to a StaticVisionSystem object, which that stores SIPLACE Pro placement machine vision data (e.g., Component and Fiducial) from cameras.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
        public StaticVisionSystem StaticVisionSystem {
            // Lazily resolves the link and caches it in _fieldStaticVisionSystem, with its OID
            // held in _fieldStaticVisionSystemId. The server is asked only when neither the cached
            // field nor the session's object cache can supply the object.
            get {
                //** Begin NonserverReference Code 
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        // The liveness check runs before the cache test, so a service flagged as
                        // down delays even a read that the cached field could answer.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // Cached object present: leave the loop with no server call.
                        if (!ReferenceEquals(_fieldStaticVisionSystem, null)) {
                            break;
                        }

                        // An OID is already known, so the object is first looked up in the
                        // session's ObjectCache.
                        if (_fieldStaticVisionSystemId.IsLoaded) {
                            // The lookup may give null, which sends control on to the server fetch
                            // below.
                            _fieldStaticVisionSystem = SessionInstance.ObjectCache.GetSubObject<StaticVisionSystem>(_fieldStaticVisionSystemId.OID, false);
                        }

                        // Code To Check/Handle Timing Issues Where nonserver-referenced object property is being accessed before the OID has been set
                        if ((_fieldStaticVisionSystemId.IsEmpty || _fieldStaticVisionSystem == null)) {
                            // Reached when no OID is held or the cache lookup came back null;
                            // fetches the contract object from the server.
                            var obj_StaticVisionSystem = GetChannel().get_StaticVisionSystemNi(OID);
                            SessionInstance.IsServiceAlive = true;
                            if (!ReferenceEquals(obj_StaticVisionSystem, null)) {
                                // Stores the server OID in the id holder, which the IsLoaded
                                // branch above checks on later reads.
                                _fieldStaticVisionSystemId.SetOID(obj_StaticVisionSystem.OID, SessionInstance);
                                // Builds or reuses the proxy as a non-server reference tied to
                                // this station and to ServerParentNamed.
                                _fieldStaticVisionSystem = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.StaticVisionSystem, StaticVisionSystem>(SessionInstance, obj_StaticVisionSystem, this, ServerParentNamed);
                            }
                        }

                        // Also exits when the server returned null, leaving the field null.
                        // IsServiceAlive is set only on the server-fetch path, not on a cache hit.
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBiz.StaticVisionSystem StaticVisionSystem: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }//** End NonserverReference Code 

                // Null if the station has no linked vision system or no attempt succeeded.
                return _fieldStaticVisionSystem;
            }
            // Links the station to another StaticVisionSystem or clears the link, recording the
            // previous object with RollbackManager so the change can be undone.
            set {
                //** Begin NonserverReference Code 
                //This is an optimization; we are trying to avoid a trip to the server when we don't have to.
                if ((_fieldStaticVisionSystem != null && _fieldStaticVisionSystem.Equals(value))
                   || (_fieldStaticVisionSystemId.IsLoaded == false && value == null)) {
                    // Skips the server when the cached object equals the new value, or when no OID
                    // is loaded and null is assigned. The second case does not ask the server
                    // whether a link exists.
                    return;
                }

                ValidateObjectSessionInstances(value);

                // Server write, id update, undo record and field update all run inside one
                // transaction scope.
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // Resolves the old link for undo before the server changes it.
                            _fieldStaticVisionSystem = StaticVisionSystem;
                            // Order matters: the server link changes first, then the OID holder,
                            // then RollbackManager.Set receives the old object still held in the
                            // field, and only then does the field take the new value. Assigning
                            // the field earlier would record the new object as the undo value.
                            if (!ReferenceEquals(value, null)) {
                                // Only the new object's OID is sent to the server.
                                GetChannel().set_StaticVisionSystemRef(OID, value.OID);
                                // Keeps the id holder in step with the server so later getter
                                // calls can resolve through the object cache.
                                _fieldStaticVisionSystemId.SetOID(value.OID, SessionInstance);
                                // _fieldStaticVisionSystem still holds the old object here, so
                                // that object is what gets recorded for Station_StaticVisionSystem
                                // on this station.
                                RollbackManager.Set(_fieldStaticVisionSystem, Proxy.Types.PropertyId.Station_StaticVisionSystem, this);
                                _fieldStaticVisionSystem = value;
                            }
                            else {
                                // Clears the link on the server by sending null.
                                GetChannel().set_StaticVisionSystem(OID, null);
                                // Resets the id holder to OID 0 to match the cleared link.
                                _fieldStaticVisionSystemId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldStaticVisionSystem, Proxy.Types.PropertyId.Station_StaticVisionSystem, this);
                                // When there is a named server parent, the old object is removed
                                // from its sub-objects before the field is dropped.
                                if (!ReferenceEquals(ServerParentNamed, null)) {
                                    ServerParentNamed.RemoveSubObject(_fieldStaticVisionSystem);
                                }
                                _fieldStaticVisionSystem = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBiz.StaticVisionSystem StaticVisionSystem: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }//** End NonserverReference Code 
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Enum stored on the server as an Int32 and cast in both directions; the getter falls back
        /// to Undefined if no call succeeds.
        /// </summary>
        [Lookup("VisionSystemTypeList")]
        [Model(false)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType VisionSystemType {
            get {
                var retObj = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType.Undefined;
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // The cast does no validation, so an integer with no matching member comes
                        // back as an unnamed enum value instead of throwing.
                        retObj = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VisionSystemType)GetChannel().get_VisionSystemType_Int(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBizTypes.VisionSystemType VisionSystemType: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }
            set {
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // Sends the enum's underlying integer; for example, a member whose
                            // value is 3 goes over the wire as 3.
                            GetChannel().set_VisionSystemType_Int(OID, (Int32)value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:ProxyBizTypes.VisionSystemType VisionSystemType: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    //** End Business Logic Item Code

                    scope.Commit();
                }
            }
        }


        /// <summary>
        /// Returns a static string Array of the Vision Hardware Configuration Names for this Station Setup
        /// </summary>
        [Documentation("Returns a static string Array of the Vision Hardware Configuration Names for this Station Setup")]
        [Model(false)]
        public System.Collections.ArrayList VisionHardwareConfigurationList {
            // Read-only: each access fetches a fresh ArrayList from the server, with nothing
            // cached; null if no call succeeds.
            get {
                var retObj = default(System.Collections.ArrayList);
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // Each read is a separate round trip, so a caller that needs the list
                        // several times should keep the instance it got.
                        retObj = GetChannel().get_VisionHardwareConfigurationList(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:System.Collections.ArrayList VisionHardwareConfigurationList: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }

        }

        /// <summary>
        /// Gets/sets the Vision Hardware Configuration
        /// </summary>
        [Documentation("Gets/sets the Vision Hardware Configuration")]
        [Model(false)]
        public string VisionHardwareConfiguration {
            // String value read and written directly through the channel with no local cache, so
            // each get is a round trip and each set is sent even if unchanged.
            get {
                var retObj = default(string);
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }
                        // Returns whatever string the server holds; null both when the server
                        // returns null and when no attempt succeeds.
                        retObj = GetChannel().get_VisionHardwareConfiguration(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:string VisionHardwareConfiguration: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }
            set {
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // The value, including null, is passed to the server unmodified.
                            GetChannel().set_VisionHardwareConfiguration(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:string VisionHardwareConfiguration: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    //** End Business Logic Item Code

                    scope.Commit();
                }
            }
        }


        /// <summary>
        /// Returns a static string Array of the Hardware versions
        /// </summary>
        [Documentation("Returns a static string Array of the Hardware versions")]
        [Model(false)]
        public System.Collections.ArrayList HardwareVersions {
            // Read-only list fetched from the server on every access; null if no attempt succeeds.
            get {
                var retObj = default(System.Collections.ArrayList);

                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }

                        // A new server call on each read; no result is cached between calls.
                        retObj = GetChannel().get_HardwareVersions(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:System.Collections.ArrayList HardwareVersions: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }

        }

        [Model(false)]
        public string HardwareVersion {
            // String read and written through the channel with the same retry loop; the getter
            // gives null if no attempt succeeds.
            get {
                var retObj = default(string);
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }
                        retObj = GetChannel().get_HardwareVersion(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:string HardwareVersion: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }
            set {
                // Every assignment is sent inside its own transaction scope, whatever the current
                // value is.
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            GetChannel().set_HardwareVersion(OID, value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (Exception e) {
                            Common.Proxy.Logging.Logger.DoLog(string.Format("Station:string HardwareVersion: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        [Model(false)]
        public int NumericalSoftwareVersion {
            // Read-only integer from the server; 0 if no attempt succeeds.
            get {
                var retObj = 0;
                var retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            continue;
                        }
                        retObj = GetChannel().get_NumericalSoftwareVersion(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e) {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                    }
                    catch (Exception e) {
                        Common.Proxy.Logging.Logger.DoLog(string.Format("Station:int NumericalSoftwareVersion: Got exception!"), Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return retObj;
            }
        }


        /// <summary>
        /// Asks the server whether this station is configured for the given topology and
        /// restriction element, passing both enums as integers. The inner loop catches only
        /// communication and socket errors, so any other exception leaves the scope uncommitted and
        /// reaches the outer catch, which logs and rethrows it.
        /// </summary>
        public bool ConfiguredFor(Business.Types.StationTopologyConfiguration stc, Business.Types.StationRestrictionElements sre) {
            try {
                // Casts to Int32 to match the _Int channel method; an enum member with underlying
                // value 2 is sent as 2.
                Int32 firstArg = (Int32)stc;
                Int32 secondArg = (Int32)sre;
                var retObj = false;
                bool retVal = false;
                using (var scope = new Architecture.Objects.TransactionScope(SessionInstance)) {
                    var retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false) {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                                continue;
                            }

                            // The OID and both integers go to the server in one call, and the
                            // boolean answer is kept in retVal.
                            retVal = GetChannel().ConfiguredFor_Int(OID, firstArg, secondArg);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e) {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                    }
                    // retVal keeps its initial false when no call succeeded, so running out of
                    // retries returns false, the same as a negative answer.
                    retObj = retVal;
                    //** End Business Logic Item Code

                    scope.Commit();
                }
                return retObj;
            }
            catch (Exception e) {
                // Also covers exceptions from creating or committing the scope; the bare throw
                // keeps the original stack trace.
                Common.Proxy.Logging.Logger.DoLog("Station.ConfiguredFor_Int(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }
    }
}
