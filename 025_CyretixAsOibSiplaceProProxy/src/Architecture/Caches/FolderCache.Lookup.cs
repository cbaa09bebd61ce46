using System;
using System.Collections.Generic;
using System.Linq;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches
{
    /// <summary>Single-folder lookups: from the cache, and (with bCheckUpdate) from the server when the cache lacks it.</summary>
    internal partial class FolderCache
    {
        /// <summary>The folder with this OID, or null.</summary>
        internal Folder GetFolder(int nOid, bool bCheckUpdate)
        {
            Folder folder;
            if (TryGetFolder(nOid, out folder) || !bCheckUpdate)
                return folder;
            ReadFoldersFromServer();
            TryGetFolder(nOid, out folder);
            return folder;
        }

        /// <summary>The folder with this path ("Type:Path\Name", as TypeOfFolder + ":" + FullPath; case is ignored), or null.</summary>
        internal Folder GetFolder(string strFolderPath, bool bCheckUpdate)
        {
            Folder folder = FindByPath(strFolderPath);
            if (folder == null && bCheckUpdate)
            {
                ReadFoldersFromServer();
                folder = FindByPath(strFolderPath);
            }
            return folder;
        }

        private Folder FindByPath(string strFolderPath)
        {
            List<Folder> folders;
            lock (_session.LockObject)
            {
                folders = _cache.Values.ToList();
            }
            string wanted = strFolderPath.TrimEnd('\\');
            return folders.FirstOrDefault(folder => folder != null &&
                string.Equals(folder.TypeOfFolder + ":" + folder.FullPath, wanted, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds or refreshes every folder the server reports.</summary>
        private void ReadFoldersFromServer()
        {
            foreach (var folder in _session.GetChannel().GetFolders("*"))
                if (folder != null)
                    InternalAddOrUpdate(folder);
        }
    }
}
