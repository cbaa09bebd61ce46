using System.Collections.Generic;
using System.Threading;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>Server-object operations of a session that address objects by OID.</summary>
    public sealed partial class Session
    {
        long _nextUniqueNumber;

        /// <summary>Counter for generated object names; every read gives the next number.</summary>
        internal long NextUniqueNumber
        {
            get { return Interlocked.Increment(ref _nextUniqueNumber); }
        }

        /// <summary>
        /// The folder at strFolderPath ("A\\B") below the root folder of the type; levels that do not
        /// exist yet are created on the server. An empty path gives the root folder.
        /// </summary>
        internal Folder CreateFolder(FolderType folderType, string strFolderPath)
        {
            CheckDisposed();
            var folder = FolderCache.GetRootFolder(folderType);
            if (folder == null)
                throw new System.ArgumentException("No root folder for folder type " + folderType);
            if (string.IsNullOrEmpty(strFolderPath))
                return folder;
            foreach (var strName in strFolderPath.Split(new[] { '\\' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var child = FolderCache.GetFolder(strName, folder, true);
                if (child == null)
                {
                    child = FolderCache.GetOrCreateFolderFromDataContract(GetChannel().CreateFolder(folder.OID, strName));
                    IsServiceAlive = true;
                }
                folder = child;
            }
            return folder;
        }

        /// <summary>Deletes the server object with this OID on the server.</summary>
        public void DeleteObject(int nOid)
        {
            CheckDisposed();
            GetChannel().DeleteObject(nOid);
            IsServiceAlive = true;
        }

        /// <summary>Identities of the objects that use the given object (with bRecursive, also indirectly).</summary>
        public List<Identity> GetObjectsInUse(Identity identity, bool bRecursive)
        {
            CheckDisposed();
            var result = new List<Identity>();
            var dataIdentities = GetChannel().GetObjectsInUse(identity.OID, bRecursive);
            IsServiceAlive = true;
            if (dataIdentities != null)
            {
                foreach (var dataIdentity in dataIdentities)
                {
                    var user = IdentityCache.GetOrCreateIdentityFromDataContract(dataIdentity);
                    if (user != null)
                        result.Add(user);
                }
            }
            return result;
        }
    }
}
