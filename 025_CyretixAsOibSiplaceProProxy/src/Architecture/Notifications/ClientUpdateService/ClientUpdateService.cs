/*
 * Delivers change notifications about folders, objects, aliases, identities and user texts to the
 * subscribers of one session's service. Other code in the assembly calls an internal Fire method
 * with a prepared args object. That method drops the call unless Start has run and Stop has not
 * since, and unless the matching event has a subscriber. It then either hands a small delegate to
 * the session's SendCallback, when the session's NeedSendOrPostCallback is true, or raises the
 * event directly on the calling thread. The Started flag and the session reference are the state
 * every Fire method shares, and each method logs an exception it catches instead of rethrowing it.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    #region Events

    /// <summary>
    /// Payload for FolderCreated subscribers: the created folder plus the identity of the client
    /// that made the change. The fields are readonly, which fixes the references after
    /// construction, not the state of the objects they point to.
    /// </summary>
    public class FolderCreatedArgs : UpdateEventArgs
    {
        /// <summary>
        ///  The folder that was created.
        /// </summary>
        public readonly Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;

        /// <summary>
        /// The identity of the client initiating the change.
        /// </summary>
        public readonly Identity Identity;

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="strSessionId">The session id</param>
        internal FolderCreatedArgs(string strSessionId, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder, Identity identity)
            : base(strSessionId, true)
        {
            // Both references are stored exactly as given, with no null checks, so a null folder
            // or identity reaches every handler unchanged. The base call fixes its second argument
            // to true, the same as the three alias args classes below.
            Folder = folder;
            Identity = identity;
        }
    }

   
      /// <summary>
      /// Payload for AliasDeleted subscribers. Unlike the rename and move payloads it carries only
      /// the numeric id of the removed alias, its folder type and the initiating identity, not an
      /// Alias object.
      /// </summary>
      public class AliasDeletedArgs : UpdateEventArgs
    {
        /// <summary>
        /// The ID of the deleted alias.
        /// </summary>
        public readonly int AliasID;
        /// <summary>
        /// The FolderType where the alias existed.
        /// </summary>
        public readonly Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType FolderType;

        /// <summary>
        /// The identity of the client that initiated the change.
        /// </summary>
        public readonly Identity Identity;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        internal AliasDeletedArgs(string sessionId, int aliasId, FolderType folderType, Identity identity)
            : base(sessionId, true)
        {
            // Stored as passed in, without validation; the internal constructor means only code in
            // this assembly can build these arguments.
            this.AliasID = aliasId;
            this.FolderType = folderType;
            this.Identity = identity;
        }
    }

       /// <summary>
       /// Payload for AliasRenamed subscribers: the Alias object itself together with its folder
       /// type and the initiating identity, handed on unchanged by FireAliasRenamed.
       /// </summary>
       public class AliasRenamedArgs : UpdateEventArgs
    {
        /// <summary>
        /// The alias.
        /// </summary>
        public readonly Alias Alias;
        /// <summary>
        /// The FolderType.
        /// </summary>
        public readonly Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType FolderType;

        /// <summary>
        /// The identity of the client initiating the change.
        /// </summary>
        public readonly Identity Identity;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        internal AliasRenamedArgs(string sessionId, Alias alias, Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType folderType, Identity identity)
            : base(sessionId, true)
        {
            // Same assignment pattern as the other args classes: no copying or checking, the
            // handler receives the caller's references.
            this.Alias = alias;
            this.FolderType = folderType;
            this.Identity = identity;
        }
    }

      /// <summary>
      /// Payload for AliasMoved subscribers. It has the same fields as AliasRenamedArgs, so
      /// handlers tell a move from a rename by which event fired and which args type they received.
      /// </summary>
      public class AliasMovedArgs : UpdateEventArgs
    {
        /// <summary>
        /// The alias.
        /// </summary>
        public readonly Alias Alias;
        /// <summary>
        /// The FolderType.
        /// </summary>
        public readonly Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType FolderType;

        /// <summary>
        /// The identity of the client initiating the change.
        /// </summary>
        public readonly Identity Identity;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        internal AliasMovedArgs(string sessionId, Alias @alias, FolderType folderType, Identity identity)
            : base(sessionId, true)
        {
            // The parameter is declared as @alias, a verbatim identifier that names the same
            // variable as alias, so this line stores the constructor argument.
            this.Alias = alias;
            this.FolderType = folderType;
            this.Identity = identity;
        }
    }
      
    #endregion // Events

/// <summary>
/// Per-session hub for change events. Subscribers attach to the public events, and code in the same
/// assembly raises them through the internal Fire methods, each of which is gated by Started and
/// routed through the session's callback mechanism when required. GetProxy is implemented
/// explicitly, so it is reachable only through an IProxy reference.
/// </summary>
public class ClientUpdateService : IDisposable, IProxy
    {
        /// <summary>
        /// False from construction until Start runs, and false again after Stop. Every Fire method
        /// reads it through Started before anything else, so notifications arriving outside that
        /// window are discarded, not queued for later.
        /// </summary>
        bool _bStarted;
        /// <summary>
        /// The session this service belongs to, set once in the constructor and set to null by
        /// Dispose. Every Fire method asks it whether delivery must go through SendCallback.
        /// </summary>
        private Session _session;

        #region Public events

        /// <summary>
        /// Folder events. Each is raised only by its own Fire method (FireFolderCreated,
        /// FireFolderDeleted, FireUpdateFolder, FireUpdateFolderSecurity), always with this service
        /// as the sender.
        /// </summary>
        public event FolderCreatedEvent FolderCreated;
        public event FolderDeletedEvent FolderDeleted;
        public event FolderUpdateEvent FolderUpdated;
        public event FolderSecurityUpdatedEvent FolderSecurityUpdated;

        /// <summary>
        /// Object-level events. Each one pairs with a single Fire method; InvalidSecurity, for
        /// example, is raised only by FireInvalidSecurity, and IdentityUpdated only by
        /// FireIdentityUpdated.
        /// </summary>
        public event ObjectCreatedEvent ObjectCreated;
        public event ObjectDeletedEvent ObjectDeleted;
        public event ObjectUpdatedEvent ObjectUpdated;
        public event InvalidSecurityEvent InvalidSecurity;
        public event ObjectBatchUpdatedEvent ObjectBatchUpdated;
        public event UserTextChangedEvent UserTextChanged;
        public event IdentityUpdatedEvent IdentityUpdated;
        
        /// <summary>
        /// Raised by FireAliasDeleted, FireAliasRenamed and FireAliasMoved with the args classes
        /// declared at the top of this file.
        /// </summary>
        public event AliasDeletedEvent AliasDeleted;
        public event AliasRenamedEvent AliasRenamed;
        public event AliasMovedEvent AliasMoved;

        // event for setting SMD-Taugliche data
        public event ObjectUpdatedFastEvent ObjectUpdatedFast;

        // This is to support remote client notification
        public event RemoteFolderCreatedEvent RemoteFolderCreated;
        /// <summary>
        /// As with the local events, every event in this block has exactly one Fire method. Names
        /// do not always line up: RemoteFolderCreated is raised by FireRemoteNewFolder and
        /// RemoteObjectCreated by FireRemoteNewObject.
        /// </summary>
        public event RemoteFolderUpdateEvent RemoteFolderUpdated;
        public event RemoteFolderDeletedEvent RemoteFolderDeleted;
        public event RemoteObjectCreatedEvent RemoteObjectCreated;
        public event RemoteObjectDeletedEvent RemoteObjectDeleted;
        public event RemoteObjectUpdatedEvent RemoteObjectUpdated;
        public event RemoteObjectBatchUpdatedEvent RemoteObjectBatchUpdated;
        public event RemoteUserTextChangedEvent RemoteUserTextChanged;
        /// <summary>
        /// ObjectRequiresReload and ObjectsRequireReload are distinct events with distinct args
        /// types, raised by FireObjectRequiresReload and FireObjectsRequireReload respectively.
        /// </summary>
        public event ObjectRequiresReloadEvent ObjectRequiresReload;
        public event RemoteInvalidSecurityEvent RemoteInvalidSecurity;
        public event ObjectsRequireReloadEvent ObjectsRequireReload;
        /// <summary>
        /// Although declared in this block, NameChanged is raised by FireNameChange with
        /// NameChangedArgs, while RemoteNameChanged is raised separately by FireRemoteNameChange.
        /// </summary>
        public event NameChangedEvent NameChanged;
        public event RemoteNameChangedEvent RemoteNameChanged;
        public event RemoteAliasDeletedEvent RemoteAliasDeleted;
        public event RemoteAliasRenamedEvent RemoteAliasRenamed;
        public event RemoteAliasMovedEvent RemoteAliasMoved;

        /// <summary>
        /// Raised only by FireObjectsReloaded, through the same Started check and session routing
        /// as every other event.
        /// </summary>
        public event ObjectsReloadedEvent ObjectsReloaded;
        #endregion // Public events

        /// <summary>
        /// Internal read-only view of _bStarted. The Fire methods test it first, so once Stop has
        /// run they never touch _session or the event fields.
        /// </summary>
        internal bool Started
        {
            get
            {
                // Returns the plain field with no locking; Start and Stop write it the same way.
                return _bStarted;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal ClientUpdateService(Session session)
        {
            // The only place the session is assigned. Every Fire method dereferences it whenever
            // Started is true and the event has a subscriber, so a null session makes those calls
            // throw inside their try, where the exception is caught and logged.
            _session = session;
        }

        /// <summary>
        /// Starts the session.
        /// </summary>
        public void Start()
        {
            // Start only sets the flag and writes a log entry. It does not subscribe to anything
            // or touch the session, so events raised before this call have already been dropped by
            // the Started check.
            try
            {

                // The flag is set before logging. If the log call throws, the service is therefore
                // already started when the exception is rethrown below.
                _bStarted = true;

                Logger.DoLog("ClientUpdateService:Start() called.", Logger.LogLevel.notice);                                
            }
            catch (Exception ex)
            {
                //
                // This will be important when troubleshooting delegate problems, since
                // rare cases of crashes that happen can't be caught by an internal
                // try-catch statement.
                //

                Logger.DoLog("ClientUpdateService:Start() got exception: " + ex.ToString(), Logger.LogLevel.error);   
                // A bare throw rethrows the caught exception with its original stack trace, so the
                // caller of Start still sees the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Stops the session.
        /// </summary>
        public void Stop()
        {
            // The public Stop always passes true to the private overload.
            Stop(true);
        }

        /// <summary>
        /// Can be called repeatedly, and before Start, with the same result: the flag ends up
        /// false.
        /// </summary>
        private void Stop(bool bCheckDisposed)
        {
            // Clearing the flag turns every Fire method into a no-op. Subscriptions stay attached,
            // so a later Start resumes delivery to the same handlers.
            _bStarted = false;
        }

        #region Notification methods

        /// <summary>
        /// Raises FolderDeleted. This method shows the pattern that every Fire method below repeats
        /// with its own event and args type: check Started, check for subscribers, then raise
        /// either through the session's SendCallback or directly.
        /// </summary>
        internal void FireFolderDeleted(FolderDeletedArgs args)
        {
            try
            {
                // When the service is stopped the method returns without touching _session, which
                // also keeps it from reaching a session that Dispose has set to null.
                if (this.Started)
                {
                    // A null event field means nobody has subscribed. Raising it would throw a
                    // NullReferenceException, so the call is skipped.
                    if (this.FolderDeleted != null)
                    {
                        // The session decides whether handlers must run through its callback
                        // mechanism rather than on the thread that called this method.
                        if (_session.NeedSendOrPostCallback)
                        {
                            // The object parameter is required by the SendOrPostCallback signature
                            // and is ignored. The delegate captures this and args instead, and
                            // reads the event field again when the session runs it, so it invokes
                            // whichever handlers are subscribed at that moment.
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                FolderDeleted(this, args);
                            };
                            // How and when the delegate runs is up to the session's SendCallback.
                            // This method does not wait on, or check, its result.
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            // Handlers run synchronously on the caller's thread in subscription
                            // order. If one throws, the handlers after it are skipped and the
                            // exception lands in the catch below.
                            FolderDeleted(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the code that triggered the
                // notification carries on. The same log prefix appears in most Fire methods here,
                // so the stack trace in ex.ToString() is what identifies the real source.
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectDeleted with the caller's ObjectDeletedArgs, following the same
        /// gate-then-route pattern as FireFolderDeleted.
        /// </summary>
        internal void FireObjectDeleted(ObjectDeletedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    // The event field is read without the this qualifier here; it refers to the
                    // same ObjectDeleted event.
                    if (ObjectDeleted != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectDeleted(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectDeleted(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                // Exceptions from direct delivery, or from SendCallback itself, end here and are
                // not propagated to the caller.
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises FolderCreated with a FolderCreatedArgs built by the internal constructor above,
        /// so only code in this assembly can supply its folder and identity.
        /// </summary>
        internal void FireFolderCreated(FolderCreatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.FolderCreated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            // The closure keeps the args instance alive until the session runs the
                            // delegate, so the handler sees the same Folder and Identity
                            // references that were passed in.
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                FolderCreated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            FolderCreated(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }


        /// <summary>
        /// Raises NameChanged. The method is named FireNameChange, but the event it raises is
        /// NameChanged.
        /// </summary>
        internal void FireNameChange(NameChangedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.NameChanged != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                NameChanged(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            // Direct path: handlers receive this service as the sender and the
                            // caller's args unchanged.
                            NameChanged(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectCreated. While the service is stopped, or when no handler is attached, the
        /// args are discarded with no log entry.
        /// </summary>
        internal void FireObjectCreated(ObjectCreatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectCreated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectCreated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectCreated(this, args);
                        }

                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }


        /// <summary>
        /// Raises FolderUpdated; the method name reverses the word order of the event it raises.
        /// </summary>
        internal void FireUpdateFolder(FolderUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.FolderUpdated != null)
                    {
                        // The routing choice is made fresh on every call, so the session can
                        // switch between direct and callback delivery between notifications.
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                FolderUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            FolderUpdated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)

            {

                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises FolderSecurityUpdated with the caller's FolderSecurityUpdatedArgs, using the same
        /// routing as every other Fire method.
        /// </summary>
        internal void FireUpdateFolderSecurity(FolderSecurityUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.FolderSecurityUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                FolderSecurityUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            FolderSecurityUpdated(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises InvalidSecurity for local subscribers; remote subscribers are notified separately
        /// by FireRemoteInvalidSecurity.
        /// </summary>
        internal void FireInvalidSecurity(InvalidSecurityArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.InvalidSecurity != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                InvalidSecurity(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            InvalidSecurity(this, args);
                        } 
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectBatchUpdated once for the whole batch carried in ObjectBatchUpdatedArgs,
        /// not once per object.
        /// </summary>
        internal void FireBatchObjectUpdate(ObjectBatchUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectBatchUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o) 
                                   { 
                                       ObjectBatchUpdated(this, args); 
                                   };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectBatchUpdated(this, args); 
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises UserTextChanged; its remote counterpart is FireRemoteUserTextChanged.
        /// </summary>
        internal void FireUserTextChanged(UserTextChangedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.UserTextChanged != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                UserTextChanged(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            UserTextChanged(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        #endregion

        #region Fire events

        /// <summary>
        /// Raises AliasDeleted with AliasDeletedArgs, which carries the alias id, not an Alias
        /// object.
        /// </summary>
        internal void FireAliasDeleted(AliasDeletedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.AliasDeleted != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                AliasDeleted(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            AliasDeleted(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises AliasRenamed. The handler receives the Alias instance that was stored in
        /// AliasRenamedArgs.
        /// </summary>
        internal void FireAliasRenamed(AliasRenamedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.AliasRenamed != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                AliasRenamed(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            AliasRenamed(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises AliasMoved, following the same pattern as the rename notification above.
        /// </summary>
        internal void FireAliasMoved(AliasMovedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.AliasMoved != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                AliasMoved(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            AliasMoved(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }


        #endregion // Fire events

        #region Remote Events

        /// <summary>
        /// Raises IdentityUpdated. Its log prefix names this method, so failures here can be told
        /// apart from those that use the shared prefix.
        /// </summary>
        internal void FireIdentityUpdated(IdentityUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.IdentityUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                IdentityUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            IdentityUpdated(this, args);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.DoLog("FireIdentityUpdated callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }
        /// <summary>
        /// Raises ObjectUpdatedFast, which is separate from ObjectUpdated. A caller that wants both
        /// sets of subscribers to hear about a change has to call both Fire methods.
        /// </summary>
        internal void FireObjectUpdatedFast(ObjectUpdatedFastArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectUpdatedFast != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectUpdatedFast(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectUpdatedFast(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("FireObjectUpdatedFast callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectUpdated. Like every Fire method it returns nothing, so the caller cannot
        /// tell whether any handler ran.
        /// </summary>
        internal void FireObjectUpdated(ObjectUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectUpdated(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("ObjectUpdated callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }


        /// <summary>
        /// Raises RemoteUserTextChanged with RemoteUserTextChangedArgs, gated and routed like the
        /// local events.
        /// </summary>
        internal void FireRemoteUserTextChanged(RemoteUserTextChangedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteUserTextChanged != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteUserTextChanged(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteUserTextChanged(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteUpdateObjectSecurity callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        #endregion
        /// <summary>
        /// Raises RemoteFolderCreated. The method name says NewFolder, but the event raised is
        /// RemoteFolderCreated.
        /// </summary>
        internal void FireRemoteNewFolder(RemoteFolderCreatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteFolderCreated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteFolderCreated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteFolderCreated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)

            {

                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteFolderDeleted, the remote counterpart of FireFolderDeleted, with its own
        /// args type.
        /// </summary>
        internal void FireRemoteDeleteFolder(RemoteFolderDeletedArgs args)
        {

            try
            {
                if (this.Started)
                {
                    if (this.RemoteFolderDeleted != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteFolderDeleted(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteFolderDeleted(this, args);
                        }                        
                    }
                }

            }
            catch (Exception ex)

            {

                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteFolderUpdated with RemoteFolderUpdatedArgs.
        /// </summary>
        internal void FireRemoteUpdateFolder(RemoteFolderUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteFolderUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteFolderUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteFolderUpdated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteNameChanged, separately from the NameChanged event raised by
        /// FireNameChange.
        /// </summary>
        internal void FireRemoteNameChange(RemoteNameChangedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteNameChanged != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteNameChanged(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteNameChanged(this, args);
                        }
                    }
                }

            }

            catch (Exception ex)
            {
                // string.Format with {0} calls ex.ToString(), so this entry has the same content
                // as the concatenated messages in the other methods.
                Logger.DoLog(string.Format("SubscribedAssociationDelete callback got exception: {0}", ex), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteInvalidSecurity, the remote counterpart of FireInvalidSecurity.
        /// </summary>
        internal void FireRemoteInvalidSecurity(RemoteInvalidSecurityArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteInvalidSecurity != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteInvalidSecurity(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteInvalidSecurity(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteObjectBatchUpdated once for the whole batch in
        /// RemoteObjectBatchUpdatedArgs.
        /// </summary>
        internal void FireRemoteBatchObjectUpdate(RemoteObjectBatchUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteObjectBatchUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteObjectBatchUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteObjectBatchUpdated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteObjectDeleted with RemoteObjectDeletedArgs.
        /// </summary>
        internal void FireRemoteObjectDeleted(RemoteObjectDeletedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteObjectDeleted != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteObjectDeleted(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteObjectDeleted(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SubscribedAssociationDelete callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteObjectCreated. Its parameter type is RemoteObjectCreated, which has no Args
        /// suffix, unlike the other Fire methods.
        /// </summary>
        internal void FireRemoteNewObject(RemoteObjectCreated args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteObjectCreated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                // The this qualifier makes no difference here; both paths raise
                                // the same event field.
                                this.RemoteObjectCreated(this, args); 
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            this.RemoteObjectCreated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteNewObject callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteObjectUpdated with RemoteObjectUpdatedArgs.
        /// </summary>
        internal void FireRemoteUpdateObject(RemoteObjectUpdatedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteObjectUpdated != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteObjectUpdated(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteObjectUpdated(this, args);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteUpdateObject callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectRequiresReload for a single object, as opposed to FireObjectsRequireReload,
        /// which takes ObjectsRequireReloadArgs.
        /// </summary>
        internal void FireObjectRequiresReload(ObjectRequiresReloadArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectRequiresReload != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o) 
                            {                                 
                                ObjectRequiresReload(this, args); 
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectRequiresReload(this, args); 
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SendObjectInvalid callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises ObjectsRequireReload. Its log prefix differs from the single-object variant,
        /// which lets log entries from the two be told apart.
        /// </summary>
        internal void FireObjectsRequireReload(ObjectsRequireReloadArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectsRequireReload != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectsRequireReload(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectsRequireReload(this, args); 
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("SendObjectsInvalid callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }


        /// <summary>
        /// Raises ObjectsReloaded with ObjectsReloadedArgs. Nothing in this class connects it to
        /// the reload-request events; the caller decides when to fire it.
        /// </summary>
        internal void FireObjectsReloaded(ObjectsReloadedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.ObjectsReloaded != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                ObjectsReloaded(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            ObjectsReloaded(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SendObjectsReloaded callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }
        #region RemoteEvents for Alias

        /// <summary>
        /// Raises RemoteAliasDeleted with RemoteAliasDeletedArgs. The alias Fire methods from here
        /// on log under their own prefixes.
        /// </summary>
        internal void FireRemoteAliasDeleted(RemoteAliasDeletedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteAliasDeleted != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteAliasDeleted(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteAliasDeleted(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteAliasDeleted callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }


        }

        /// <summary>
        /// Raises RemoteAliasRenamed, the remote counterpart of FireAliasRenamed.
        /// </summary>
        internal void FireRemoteAliasRenamed(RemoteAliasRenamedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteAliasRenamed != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteAliasRenamed(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteAliasRenamed(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteAliasRenamed callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }

        /// <summary>
        /// Raises RemoteAliasMoved, the remote counterpart of FireAliasMoved.
        /// </summary>
        internal void FireRemoteAliasMoved(RemoteAliasMovedArgs args)
        {
            try
            {
                if (this.Started)
                {
                    if (this.RemoteAliasMoved != null)
                    {
                        if (_session.NeedSendOrPostCallback)
                        {
                            SendOrPostCallback sendOrPostCallback = delegate(object o)
                            {
                                RemoteAliasMoved(this, args);
                            };
                            _session.SendCallback(sendOrPostCallback);
                        }
                        else
                        {
                            RemoteAliasMoved(this, args);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SendRemoteAliasMoved callback got exception: " + ex.ToString(), Logger.LogLevel.error);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases only the session reference and leaves _bStarted unchanged. Calling Stop before
        /// Dispose makes later Fire calls return at the Started check; without it, a Fire call that
        /// finds a subscriber throws on the null session, and the exception is caught and logged.
        /// </summary>
        public void Dispose()
        {
            // Dispose can be called more than once, because setting an already null field to null
            // has no further effect.
            _session = null;         
        }
        #endregion

        #region IProxy Members

        /// <summary>
        /// Explicit implementation of the IProxy member, reachable only through an IProxy
        /// reference. Callers always get null from it.
        /// </summary>
        object IProxy.GetProxy()
        {
            return null;
        }

        #endregion
    }
}
