/*
 * Proxies the properties of a server-side CAD wizard format object, identified by OID, through a
 * service channel that the session supplies. Every accessor runs the same retry loop, bounded by
 * SessionInstance.MaxNumberOfRetryAttempts. If the service is flagged dead and the session is not
 * initializing, the loop forces a liveness check; otherwise it makes the channel call, marks the
 * service alive and breaks. Socket and communication errors go to a helper, and any other
 * exception is logged and rethrown. Setters run inside a TransactionScope that is committed after
 * the loop. Sub-object create and delete notifications are routed to the two illegal-character
 * associations first, then to custom handlers.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    public sealed partial class CadWizardFormat : ServerObjectBase, IDeserializationCallback, IUndo, IProxy {
        /// <summary>
        /// Use recursion to match components.
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        [Documentation("Use recursion to match components.")]
        public bool MatchComponentsRecursively {
            // Returns the locally cached value with no server round-trip, unlike the delimiter
            // getters below, which query the channel on every read.
            get {
                return _fieldMatchComponentsRecursively;
            }

            set {
                // An unchanged value returns at once, with no channel call, no rollback entry and
                // no transaction. For example, assigning true while the field already holds true
                // does nothing.
                if (_fieldMatchComponentsRecursively.Equals(value))
                    return;

                // The scope spans the whole retry loop, so all attempts belong to one transaction,
                // which is committed only once the loop ends.
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    // The for header has no increment. nRetryCounter changes only through the ref
                    // arguments given to ForceCheckAlive and HandleCommunicationError, so those
                    // helpers decide how fast the loop runs out, and the success path has to leave
                    // through break.
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            // A liveness check is forced only when the service is flagged dead and
                            // the session is not initializing. During initialization the call goes
                            // straight to the channel even if the service is flagged dead.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // The server is updated first. If this call throws, the rollback
                                // record and the local field below are never touched, so the cache
                                // keeps the old value.
                                GetChannel().set_MatchComponentsRecursively(OID, value);
                                // Records the old value while _fieldMatchComponentsRecursively
                                // still holds it. Moving this after the assignment on the next
                                // line would record the new value instead.
                                RollbackManager.Set(_fieldMatchComponentsRecursively, PropertyId.CadWizardFormat_MatchComponentsRecursively, this);

                                //successful operation
                                _fieldMatchComponentsRecursively = value;
                                // Setting the flag after a successful call lets later accessors
                                // skip the forced liveness check.
                                SessionInstance.IsServiceAlive = true;

                                // Leaving through break is the only way out of the loop on
                                // success, since the loop header never advances the counter.
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            // The helper receives the counter by ref, so the number of attempts
                            // left after this failure depends on it.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            // C# picks the first matching catch, so communication and socket
                            // errors never reach this handler. Only other exceptions are logged
                            // here.
                            Logger.DoLog("CadWizardFormat:bool MatchComponentsRecursively: Got exception!", Logger.LogLevel.ERROR, exception);
                            // A bare throw keeps the original stack trace. In a setter it also
                            // leaves the using block before scope.Commit runs.
                            throw;
                        }
                    }
                    // The loop ends here either through the break after a successful call or
                    // because the counter reached the limit. Commit runs in both cases, but an
                    // exception rethrown inside the loop skips it.
                    scope.Commit();
                }
            }
        }
        /// <summary>
        /// Use recursion to match component shapes.
        /// </summary>
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        [Documentation("Use recursion to match component shapes.")]
        public bool MatchComponentShapesRecursively {
            // Like MatchComponentsRecursively, this reads the cached field, so it shows only what
            // this proxy last set or loaded.
            get {
                return _fieldMatchComponentShapesRecursively;
            }

            set {
                // The equality short-circuit avoids a remote call and a rollback entry when the
                // flag would not change.
                if (_fieldMatchComponentShapesRecursively.Equals(value))
                    return;

                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // The remote setter is called by OID. If it throws, the catch
                                // blocks below leave the local field unchanged.
                                GetChannel().set_MatchComponentShapesRecursively(OID, value);
                                // The previous value is passed before the overwrite on the next
                                // line. The rollback record is tied to this property's PropertyId
                                // and to this object.
                                RollbackManager.Set(_fieldMatchComponentShapesRecursively, PropertyId.CadWizardFormat_MatchComponentShapesRecursively, this);

                                //successful operation
                                _fieldMatchComponentShapesRecursively = value;
                                // Marks the channel as working again, so the next accessor calls
                                // it directly.
                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            // A communication failure does not end the setter by itself. The loop
                            // tries again unless the helper's counter change stops it.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            // The message names the property, so a log entry shows which setter
                            // failed.
                            Logger.DoLog("CadWizardFormat:bool MatchComponentShapesRecursively: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // Commit also runs if the retries were used up without a successful call.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// TabDelimiter, and the other delimiter properties, keep no local field. Each get and each
        /// set is a round-trip to the server.
        /// </summary>
        [Model(false)]
        public bool TabDelimiter {
            get {
                // If the loop ends without a successful call, retVal keeps this default, and the
                // getter returns false, which looks the same as a real false from the server.
                bool retVal = default(bool);
                // Getters use the same retry pattern as setters but open no TransactionScope,
                // because they change nothing.
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // Every read asks the server again, so two reads in a row can differ
                            // if the server's value changes in between.
                            retVal = GetChannel().get_TabDelimiter(OID);

                            // A successful read also marks the service alive, just as a write
                            // does.
                            SessionInstance.IsServiceAlive = true;

                            // Breaking right after the assignment makes the server's value the
                            // returned result.
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        // A retry after this error calls GetChannel again, so the next attempt
                        // asks SessionManager for the channel afresh.
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        // Errors that are not communication errors are logged with the property
                        // name and rethrown. The caller then gets the exception, not a default
                        // value.
                        Logger.DoLog("CadWizardFormat:bool TabDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // The result comes either from the server or from the default set above when the
                // attempts ran out.
                return retVal;
            }
            // Unlike the recursion flags, this setter has no equality check. Each assignment makes
            // a remote call inside a transaction, even when the value is unchanged.
            set {
                // The scope is disposed when the using block exits, whether or not Commit was
                // reached.
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // Only the server is updated here: there is no cached field and no
                                // RollbackManager entry for this property.
                                GetChannel().set_TabDelimiter(OID, value);

                                //successful operation

                                SessionInstance.IsServiceAlive = true;

                                // On success the loop ends, and Commit below runs.
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            // The counter is passed by ref so the helper can move the loop toward
                            // its limit.
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            // The same log text as the getter, so the log does not show whether a
                            // read or a write failed.
                            Logger.DoLog("CadWizardFormat:bool TabDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // The transaction is committed after the loop, whether or not the remote call
                    // succeeded before the attempts ran out.
                    scope.Commit();
                }
            }
        }

        [Model(false)]
        public bool SpaceDelimiter {
            // Reads the space flag from the server on each access. Each delimiter flag is a
            // separate boolean, and none of these accessors changes another flag.
            get {
                bool retVal = default(bool);
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // Each delimiter has its own channel getter, so reading several flags
                            // costs one round-trip each.
                            retVal = GetChannel().get_SpaceDelimiter(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("CadWizardFormat:bool SpaceDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // Returns false if every attempt ended without a successful call.
                return retVal;
            }
            // Assigning this flag touches only the space flag on the server.
            set {
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // Sends the value to the server with no prior comparison against
                                // the current value.
                                GetChannel().set_SpaceDelimiter(OID, value);

                                //successful operation

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("CadWizardFormat:bool SpaceDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // Commit ends the transaction for this single property write.
                    scope.Commit();
                }
            }
        }

        [Model(false)]
        public bool SemiColonDelimiter {
            // Server-backed, like the other delimiter flags, with no local copy to go stale.
            get {
                bool retVal = default(bool);
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // The value comes straight from get_SemiColonDelimiter for this OID.
                            retVal = GetChannel().get_SemiColonDelimiter(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("CadWizardFormat:bool SemiColonDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // A false return can mean either the server's value or that the attempts ran out.
                return retVal;
            }
            set {
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // No local state changes here, so nothing in this proxy has to be
                                // kept in sync after the call.
                                GetChannel().set_SemiColonDelimiter(OID, value);

                                //successful operation

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("CadWizardFormat:bool SemiColonDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // Committed after the loop, as in the other setters.
                    scope.Commit();
                }
            }
        }

        [Model(false)]
        public bool CommaDelimiter {
            // The comma flag follows the same read path, with its own retry budget per access.
            get {
                bool retVal = default(bool);
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // Each call of this getter makes a fresh channel call.
                            retVal = GetChannel().get_CommaDelimiter(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("CadWizardFormat:bool CommaDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // The default false is returned if the loop ends without a successful call.
                return retVal;
            }
            set {
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // Writes the comma flag. Enabling it does not clear the other
                                // delimiter flags here.
                                GetChannel().set_CommaDelimiter(OID, value);

                                //successful operation

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("CadWizardFormat:bool CommaDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // The transaction ends whether the call succeeded or the retries ran out.
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Read-only: with no setter, assigning this property does not compile, and its value can
        /// only come from the server.
        /// </summary>
        [Model(false)]
        public string FieldDelimiterExt {
            get {
                // If the loop ends without a successful call, this stays null, so callers can
                // receive null even if the server never sends one.
                string retVal = default(string);
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // Fetched through the channel on every access; nothing is cached.
                            retVal = GetChannel().get_FieldDelimiterExt(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("CadWizardFormat:string FieldDelimiterExt: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // Returns the server string or null.
                return retVal;
            }

        }


        /// <summary>
        /// A string delimiter with both a getter and a setter, unlike FieldDelimiterExt.
        /// </summary>
        [Model(false)]
        public string OtherDelimiter {
            get {
                // Starts as null, and stays null if no attempt succeeds.
                string retVal = default(string);
                for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                    try {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                        else {
                            // The server's string is returned as received, with no trimming or
                            // validation.
                            retVal = GetChannel().get_OtherDelimiter(OID);

                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex) {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                    }
                    catch (Exception exception) {
                        Logger.DoLog("CadWizardFormat:string OtherDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                        throw;
                    }
                }
                // Callers should expect null as well as an empty or non-empty string.
                return retVal;
            }
            // No equality check is done. Each assignment reaches the server, including null, which
            // is passed through unchanged.
            set {
                using (TransactionScope scope = new TransactionScope(SessionInstance)) {
                    for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; ) {
                        try {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCounter);
                            else {
                                // The value is forwarded as-is. Any rules on allowed delimiter
                                // characters are applied only by the server, if at all.
                                GetChannel().set_OtherDelimiter(OID, value);

                                //successful operation

                                SessionInstance.IsServiceAlive = true;

                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex) {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ex, SessionInstance);
                        }
                        catch (Exception exception) {
                            Logger.DoLog("CadWizardFormat:string OtherDelimiter: Got exception!", Logger.LogLevel.ERROR, exception);
                            throw;
                        }
                    }
                    // Committed after the loop, as in the boolean setters.
                    scope.Commit();
                }
            }
        }

        #region Proxy Methods

        /// <summary>
        /// Get the channel for this object.
        /// </summary>
        private ICadWizardFormat GetChannel() {
            // Looked up by contract name and session on every call. Each accessor calls this
            // inside its retry loop, so every attempt gets the channel from SessionManager.
            return SessionManager.GetChannel<ICadWizardFormat>("ICadWizardFormat", SessionInstance);
        }

        /// <summary>
        /// Method for IProxy
        /// </summary>
        object IProxy.GetProxy() {
            // This is an explicit interface implementation, so it is reachable only through an
            // IProxy reference. It returns the same channel that the property accessors use.
            return GetChannel();
        }

        #endregion Proxy Methods

        #region Custom methods

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            // The association id arrives as an int and is cast to AssociationId. Any value without
            // a matching case, including ones with no defined enum member, goes to the default
            // branch.
            switch ((AssociationId)notificationCreate.AID_Int) {
                case AssociationId.CadWizardFormat_m_spIllegalChars:
                    // Forwards the notification to the collection that holds the IllegalChars
                    // association, so that collection adds the created sub-object.
                    _fieldIllegalChars.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.CadWizardFormat_m_spSystemIllegalChars:
                    // SystemIllegalChars has its own case and collection, so notifications for the
                    // two associations never mix.
                    _fieldSystemIllegalChars.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    // Any other association is passed to the custom hook, which is the only way
                    // extra associations are handled.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            // The collections are tried in order, and the first one that claims the OID ends the
            // search. For example, an OID found in IllegalChars returns true without
            // SystemIllegalChars or the custom handler being asked. The custom handler runs only
            // when neither collection claims the OID.
            if (_fieldIllegalChars.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            else if (_fieldSystemIllegalChars.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            else
                return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        #endregion // Custom methods
    }
}
