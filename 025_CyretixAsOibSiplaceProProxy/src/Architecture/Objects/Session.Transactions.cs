using System;
using System.Collections.Generic;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Transactions of a session. TransactionScopes nest: the outermost one opens the server transaction and its
    /// commit ends it; every level holds the session's transaction mutex once (EnterTransactionLock) and gives it
    /// back when it ends. A rollback ends the whole transaction: the server drops it, the recorded old values go
    /// back into the objects, and objects that asked for it are read again.
    /// </summary>
    public sealed partial class Session
    {
        internal void StartTransaction()
        {
            CheckDisposed();
            if (EnterTransactionLock("StartTransaction"))
                GetChannel().StartTransaction();
        }

        internal void StartBulkTransaction(BulkTransactionType type, bool bKeepObjectsOpen)
        {
            CheckDisposed();
            if (EnterTransactionLock("StartBulkTransaction"))
                GetChannel().StartBulkTransaction((int)type, bKeepObjectsOpen);
        }

        internal void Commit()
        {
            if (!EnterClosingTransactionMethod("Commit"))
                return;
            try
            {
                if (_nTransactionCount == 1)
                {
                    Dictionary<int, int> mapOids = GetChannel().Commit();
                    if (mapOids != null && mapOids.Count > 0)
                    {
                        ObjectCache.UpdateObjectIdsAndCache(mapOids);
                        IdentityCache.UpdateObjectIdsAndCache(mapOids);
                        FolderCache.UpdateObjectIdsAndCache(mapOids);
                    }
                    _rollbackManager?.ClearStacks();
                    _rollbackReloads.Clear();
                }
            }
            finally
            {
                ReleaseTransactionLock();
            }
        }

        /// <param name="bReleaseLock">
        /// True when this thread holds the transaction mutex for the open levels and gives it back; false when the
        /// mutex was taken over from a thread that died inside a transaction (only the count is reset).
        /// </param>
        private void InternalRollback(bool bReleaseLock)
        {
            if (_nTransactionCount > 0)
            {
                try
                {
                    GetChannel().Rollback();
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Session.InternalRollback(): server rollback failed.", Logger.LogLevel.Error, ex);
                }
            }
            _rollbackManager?.Rollback();
            IdentityCache.UndoPendingDeletesOnRollback();
            FolderCache.UndoPendingDeletesOnRollback();
            foreach (BaseClasses.ObjectBase obj in _rollbackReloads.ToArray())
            {
                try
                {
                    obj.Reload();
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Session.InternalRollback(): reload failed.", Logger.LogLevel.Error, ex);
                }
            }
            _rollbackReloads.Clear();
            ReleaseTransactionLock(true, bReleaseLock);
        }
    }
}

namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    /// <summary>Kind of a bulk transaction (many changes sent to the server as one).</summary>
    public enum BulkTransactionType
    {
        Simple
    }
}
