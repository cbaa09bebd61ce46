using System;
using System.Collections.Generic;
using System.Linq;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches
{
    /// <summary>
    /// Single-identity lookups: from the cache, and (with bCheckUpdates) again after the cache was filled anew from
    /// the server when the first lookup missed.
    /// </summary>
    internal partial class IdentityCache
    {
        internal Identity GetIdentity(int nOid, bool bCheckUpdates)
        {
            Identity identity;
            if (TryGetIdentity(nOid, out identity) || !bCheckUpdates)
                return identity;
            Reinitialize();
            TryGetIdentity(nOid, out identity);
            return identity;
        }

        /// <summary>The identity named by a "Type:Folder\Name" path.</summary>
        internal Identity GetIdentity(string strParams, bool bCheckUpdates)
        {
            Identity identity = GetIdentities(strParams).FirstOrDefault();
            if (identity == null && bCheckUpdates)
            {
                Reinitialize();
                identity = GetIdentities(strParams).FirstOrDefault();
            }
            return identity;
        }

        /// <summary>The identity of the object of this type at "Folder\Name".</summary>
        internal Identity GetIdentity(string strPath, ObjectServerType objectType, bool bCheckUpdates)
        {
            return GetIdentity(objectType + ":" + strPath, bCheckUpdates);
        }

        /// <summary>The identity of the object named <paramref name="strName"/> in <paramref name="folder"/>.</summary>
        internal Identity GetIdentity(string strName, Folder folder, bool bCheckUpdates)
        {
            if (folder == null)
                return null;
            string strPath = folder.FullPath == "" ? strName : folder.FullPath + "\\" + strName;
            return GetIdentity(strPath, Globals.ToObjectServerType(folder.TypeOfFolder), bCheckUpdates);
        }

        /// <summary>Fills the cache anew from the server's identities.</summary>
        internal void Reinitialize()
        {
            Initialize();
        }
    }
}
