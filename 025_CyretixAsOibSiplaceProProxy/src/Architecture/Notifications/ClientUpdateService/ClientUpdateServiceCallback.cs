/*
 * Receives WCF client-update callbacks that carry data-contract args and re-raises each one as an
 * event on the session it names. Every handler takes the same path: log the notification, look up
 * the session with SessionManager.GetSessionById, turn contract identities and folders into the
 * session's own objects through its IdentityCache and FolderCache, build the matching args and
 * pass them to one Fire method on session.ClientUpdateService. Types prefixed with the CDAN alias
 * are the incoming contract args; the unqualified args of the same names are the ones built for
 * subscribers. The static helpers MapIdentity, MapIdentities and MapFolder give null for a null
 * input, while handlers that call IdentityCache directly for the main Identity expect it to be
 * present. Each handler logs any exception at error level and does not rethrow it, so a failed
 * notification is not passed back into the WCF dispatcher.
 */
using CDAN = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.ClientUpdateService;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
  /// <summary>
  /// PerCall makes WCF create a fresh instance for each callback message, so the class keeps no
  /// fields and reaches sessions only through the static SessionManager.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
  class ClientUpdateServiceCallback : IClientUpdateServiceCallback
  {
    // Maps a data-contract identity (or null) to the session's cached identity.
    static Identity MapIdentity(Session session, dynamic dataIdentity)
    {
      // Because the argument is dynamic, the GetOrCreateIdentityFromDataContract overload is bound
      // at run time from the actual contract type, and the dynamic result is converted to Identity
      // on return.
      return dataIdentity == null ? null : session.IdentityCache.GetOrCreateIdentityFromDataContract(dataIdentity);
    }

    /// <summary>
    /// Builds a new list in input order by passing each element through MapIdentity, so the result
    /// has as many entries as the input. A null sequence gives an empty list, and a null element
    /// stays a null entry: three contract identities with the second one null give [identity, null,
    /// identity].
    /// </summary>
    static System.Collections.Generic.List<Identity> MapIdentities(Session session, dynamic dataIdentities)
    {
      var list = new System.Collections.Generic.List<Identity>();
      if (dataIdentities != null)
        foreach (var dataIdentity in dataIdentities)
          list.Add(MapIdentity(session, dataIdentity));
      return list;
    }

    static Business.Objects.Folder MapFolder(Session session, dynamic dataFolder)
    {
      // Works like MapIdentity but for folders: a null contract folder gives null, and anything
      // else is resolved through the session's FolderCache with a call bound at run time.
      return dataFolder == null ? null : session.FolderCache.GetOrCreateFolderFromDataContract(dataFolder);
    }
    public void UserTextChanged(CDAN.UserTextChangedArgs args)
    {
      try {
        // Logging comes first and reads args.Identity.FullTypePath, so a null Identity throws
        // here, skips the dispatch and ends in the catch below.
        Logger.DoLog("IClientUpdateServiceCallback:UserTextChanged(): {0}", args.Identity.FullTypePath);
        // The session id in the contract chooses which session's caches and ClientUpdateService
        // handle the event, and the same id is copied into the outgoing args.
        var session = SessionManager.GetSessionById(args.SessionId);
        // Resolving through the session's IdentityCache gives subscribers the session's Identity
        // object instead of the raw contract data; there is no null check on this path.
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // The Fire call comes last, so subscribers run only after the session and identity are
        // resolved; anything thrown by the lookup, the mapping or this call lands in the catch.
        session.ClientUpdateService.FireUserTextChanged(new UserTextChangedArgs(args.SessionId, identity));
      }
      catch (System.Exception ex) {
        // The error is logged and not rethrown, so the callback returns normally even when the
        // event was never fired.
        Logger.DoLog("IClientUpdateServiceCallback:UserTextChanged(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteUserTextChanged(CDAN.RemoteUserTextChangedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteUserTextChanged(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // Unlike the main Identity, User goes through MapIdentity, so a notification without a
        // user still fires, with a null user.
        session.ClientUpdateService.FireRemoteUserTextChanged(new RemoteUserTextChangedArgs(args.SessionId, MapIdentity(session, args.User), identity));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteUserTextChanged(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteObjectUpdated(CDAN.RemoteObjectUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectUpdated(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // IdentityUpdate is cast explicitly to bool for the outgoing args; a value that cannot be
        // converted throws here, and the catch logs it.
        session.ClientUpdateService.FireRemoteUpdateObject(new RemoteObjectUpdatedArgs(args.SessionId, MapIdentity(session, args.User), identity, (bool)args.IdentityUpdate));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteObjectDeleted(CDAN.RemoteObjectDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectDeleted(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        session.ClientUpdateService.FireRemoteObjectDeleted(new RemoteObjectDeletedArgs(args.SessionId, MapIdentity(session, args.User), identity));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteObjectCreated(CDAN.RemoteObjectCreated args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectCreated(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // Both the contract type and the outgoing type are named RemoteObjectCreated, without an
        // Args suffix; only the CDAN prefix tells them apart.
        session.ClientUpdateService.FireRemoteNewObject(new RemoteObjectCreated(args.SessionId, MapIdentity(session, args.User), identity));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectCreated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteObjectBatchUpdated(CDAN.RemoteObjectBatchUpdatedArgs args)
    {
      try {
        // Neither the log line nor the mapping touches an identity here, so this handler cannot
        // fail on a missing Identity.
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectBatchUpdated()");
        var session = SessionManager.GetSessionById(args.SessionId);
        // Only the user OID, cast to int, and the session id are forwarded, and this constructor
        // takes the OID first and the session id second.
        session.ClientUpdateService.FireRemoteBatchObjectUpdate(new RemoteObjectBatchUpdatedArgs((int)args.UserOID, args.SessionId));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteObjectBatchUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteNameChanged(CDAN.RemoteNameChangedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteNameChanged(): {0}, OldPath:{1}, OldName:{2}", args.Identity.FullTypePath, args.OldPath, args.OldName);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // The constructor order is session, user, identity, old name, old path, while the log line
        // above prints the old path before the old name.
        session.ClientUpdateService.FireRemoteNameChange(new RemoteNameChangedArgs(args.SessionId, MapIdentity(session, args.User), identity, (string)args.OldName, (string)args.OldPath));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteNameChanged(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteInvalidSecurity(CDAN.RemoteInvalidSecurityArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteInvalidSecurity()");
        var session = SessionManager.GetSessionById(args.SessionId);
        // User and Identity both go through MapIdentity, so either may be null without stopping
        // the event.
        session.ClientUpdateService.FireRemoteInvalidSecurity(new RemoteInvalidSecurityArgs(args.SessionId, MapIdentity(session, args.User), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteInvalidSecurity(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteFolderUpdated(CDAN.RemoteFolderUpdatedArgs args)
    {
      try {
        // The log line reads args.Folder.Name, so a null Folder throws before MapFolder's null
        // check is reached, and the event is not fired.
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderUpdated(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        // Remote folder events take the session, user, folder and identity in that order; the
        // identity is optional because it goes through MapIdentity.
        session.ClientUpdateService.FireRemoteUpdateFolder(new RemoteFolderUpdatedArgs(args.SessionId, MapIdentity(session, args.User), MapFolder(session, args.Folder), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteFolderDeleted(CDAN.RemoteFolderDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderDeleted(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        session.ClientUpdateService.FireRemoteDeleteFolder(new RemoteFolderDeletedArgs(args.SessionId, MapIdentity(session, args.User), MapFolder(session, args.Folder), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteFolderCreated(CDAN.RemoteFolderCreatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderCreated(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        session.ClientUpdateService.FireRemoteNewFolder(new RemoteFolderCreatedArgs(args.SessionId, MapIdentity(session, args.User), MapFolder(session, args.Folder), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteFolderCreated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteAliasRenamed(CDAN.RemoteAliasRenamedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasRenamed(): Alias:{0}, FolderType:{1}", args.Alias, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        // The raw alias value is wrapped in a new Alias object. The FolderType cast keeps the
        // numeric value, so the contract and the Types.FolderType enum must give each member the
        // same number.
        session.ClientUpdateService.FireRemoteAliasRenamed(new RemoteAliasRenamedArgs(args.SessionId, MapIdentity(session, args.User), new Alias(args.Alias), (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasRenamed(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteAliasMoved(CDAN.RemoteAliasMovedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasMoved(): Alias:{0}, FolderType:{1}", args.Alias, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        session.ClientUpdateService.FireRemoteAliasMoved(new RemoteAliasMovedArgs(args.SessionId, MapIdentity(session, args.User), new Alias(args.Alias), (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasMoved(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void RemoteAliasDeleted(CDAN.RemoteAliasDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasDeleted(): AliasID:{0}, FolderType:{1}", args.AliasID, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        // A deletion carries only the alias id, cast to int, so no Alias object is built, unlike
        // the rename and move handlers.
        session.ClientUpdateService.FireRemoteAliasDeleted(new RemoteAliasDeletedArgs(args.SessionId, MapIdentity(session, args.User), (int)args.AliasID, (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:RemoteAliasDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectUpdatedFast(CDAN.ObjectUpdatedFastArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectUpdatedFast()");
        var session = SessionManager.GetSessionById(args.SessionId);
        // This handler logs no path and maps Identity through MapIdentity, so, unlike
        // ObjectUpdated, a missing identity still produces an event with a null identity.
        session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(args.SessionId, MapIdentity(session, args.Identity)));
      }
      catch(System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectUpdatedFast(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectUpdated(CDAN.ObjectUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectUpdated(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // ObjectUpdatedArgs takes the identity before the session id, the reverse of most args in
        // this class.
        session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(identity, args.SessionId));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectsRequireReload(CDAN.ObjectsRequireReloadArgs args)
    {
      try {
        // The identities are logged one per line before anything is mapped. This loop reads
        // args.Identities and each element's FullTypePath, so a null collection or element throws
        // here even though MapIdentities would accept both.
        Logger.DoLog("IClientUpdateServiceCallback:ObjectsRequireReload(): Objects in next line(s):");
        foreach (var iden in args.Identities)
          Logger.DoLog("      " + iden.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        // Subscribers get a new list in the incoming order, built by MapIdentities for each
        // notification.
        session.ClientUpdateService.FireObjectsRequireReload(new ObjectsRequireReloadArgs(args.SessionId, MapIdentity(session, args.User), MapIdentities(session, args.Identities)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectsRequireReload(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectsReloaded(CDAN.ObjectsReloadedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectsReloaded(): Objects in next line(s):");
        // Logging and mapping work as in ObjectsRequireReload, over ServerObjects instead of
        // Identities, with the same failure on a null collection or element in this loop.
        foreach (var iden in args.ServerObjects)
          Logger.DoLog("      " + iden.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        session.ClientUpdateService.FireObjectsReloaded(new ObjectsReloadedArgs(args.SessionId, MapIdentity(session, args.User), MapIdentities(session, args.ServerObjects)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectsReloaded(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectRequiresReload(CDAN.ObjectRequiresReloadArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectRequiresReload(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // This constructor takes the user after the identity, whereas the Remote handlers pass the
        // user before it.
        session.ClientUpdateService.FireObjectRequiresReload(new ObjectRequiresReloadArgs(args.SessionId, identity, MapIdentity(session, args.User)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectRequiresReload(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectDeleted(CDAN.ObjectDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectDeleted(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // As in ObjectUpdated, the identity comes before the session id.
        session.ClientUpdateService.FireObjectDeleted(new ObjectDeletedArgs(identity, args.SessionId));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectCreated(CDAN.ObjectCreatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectCreated(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        session.ClientUpdateService.FireObjectCreated(new ObjectCreatedArgs(args.SessionId, identity));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectCreated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void ObjectBatchUpdated(CDAN.ObjectBatchUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectBatchUpdated()");
        var session = SessionManager.GetSessionById(args.SessionId);
        // Only the session id is forwarded; nothing else is read from the contract args.
        session.ClientUpdateService.FireBatchObjectUpdate(new ObjectBatchUpdatedArgs(args.SessionId));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:ObjectBatchUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void NameChanged(CDAN.NameChangedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:NameChanged(): {0}, OldPath:{1}, OldName:{2}", args.Identity.FullTypePath, args.OldPath, args.OldName);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        // NameChangedArgs puts the user last, after the old name and old path, whereas
        // RemoteNameChangedArgs takes it second.
        session.ClientUpdateService.FireNameChange(new NameChangedArgs(args.SessionId, identity, (string)args.OldName, (string)args.OldPath, MapIdentity(session, args.User)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:NameChanged(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void InvalidSecurity(CDAN.InvalidSecurityArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:InvalidSecurity()");
        var session = SessionManager.GetSessionById(args.SessionId);
        // Only the Identity is forwarded, through MapIdentity, so it may be null and the event
        // still fires.
        session.ClientUpdateService.FireInvalidSecurity(new InvalidSecurityArgs(args.SessionId, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:InvalidSecurity(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void IdentityUpdated(CDAN.IdentityUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:IdentityUpdated(): {0}", args.Identity.FullTypePath);
        var session = SessionManager.GetSessionById(args.SessionId);
        var identity = session.IdentityCache.GetOrCreateIdentityFromDataContract(args.Identity);
        session.ClientUpdateService.FireIdentityUpdated(new IdentityUpdatedArgs(args.SessionId, identity));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:IdentityUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void FolderUpdated(CDAN.FolderUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:FolderUpdated(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        // Folder updates that are not remote carry no user: session, folder, identity.
        session.ClientUpdateService.FireUpdateFolder(new FolderUpdatedArgs(args.SessionId, MapFolder(session, args.Folder), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:FolderUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void FolderSecurityUpdated(CDAN.FolderSecurityUpdatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:FolderSecurityUpdated(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        // FolderSecurityUpdatedArgs receives only the mapped folder. The session id is used for
        // the lookup but not passed on, so subscribers see no session id on this event.
        session.ClientUpdateService.FireUpdateFolderSecurity(new FolderSecurityUpdatedArgs(MapFolder(session, args.Folder)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:FolderSecurityUpdated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void FolderDeleted(CDAN.FolderDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:FolderDeleted(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        // FolderDeletedArgs takes the folder first, then the session id and identity, unlike
        // FolderCreatedArgs, which starts with the session id.
        session.ClientUpdateService.FireFolderDeleted(new FolderDeletedArgs(MapFolder(session, args.Folder), args.SessionId, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:FolderDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void FolderCreated(CDAN.FolderCreatedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:FolderCreated(): {0}", args.Folder.Name);
        var session = SessionManager.GetSessionById(args.SessionId);
        session.ClientUpdateService.FireFolderCreated(new FolderCreatedArgs(args.SessionId, MapFolder(session, args.Folder), MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:FolderCreated(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void AliasRenamed(CDAN.AliasRenamedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:AliasRenamedArgs(): Alias:{0}, FolderType:{1}", args.Alias, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        // Alias events that are not remote carry no user: session, alias, folder type, identity,
        // with the same value-preserving FolderType cast as the remote variants.
        session.ClientUpdateService.FireAliasRenamed(new AliasRenamedArgs(args.SessionId, new Alias(args.Alias), (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:AliasRenamed(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void AliasMoved(CDAN.AliasMovedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:AliasMoved(): Alias:{0}, FolderType:{1}", args.Alias, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        // The contract alias is wrapped in a new Alias, as in the remote move handler, but no user
        // identity is mapped.
        session.ClientUpdateService.FireAliasMoved(new AliasMovedArgs(args.SessionId, new Alias(args.Alias), (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      }
      catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:AliasMoved(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }

    public void AliasDeleted(CDAN.AliasDeletedArgs args)
    {
      try {
        Logger.DoLog("IClientUpdateServiceCallback:AliasDeleted(): AliasID:{0}, FolderType:{1}", args.AliasID, args.FolderType);
        var session = SessionManager.GetSessionById(args.SessionId);
        // AliasID is cast to int and FolderType to the Types enum by value; the identity goes
        // through MapIdentity and may be null.
        session.ClientUpdateService.FireAliasDeleted(new AliasDeletedArgs(args.SessionId, (int)args.AliasID, (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.FolderType)args.FolderType, MapIdentity(session, args.Identity)));
      } catch (System.Exception ex) {
        Logger.DoLog("IClientUpdateServiceCallback:AliasDeleted(): Got exception!", Logger.LogLevel.Error, ex);
      }
    }
  }
}
