using System;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// ObjectHelper class, provides common support functions for Objects.
    /// </summary>
    /// <remarks>The ObjectHelper class provides the following support function:
    /// GetServerObject: Attempts to locate the client-side object for the datacontract (if any) in the session object cache, and returns it.
    /// If no client-side object is found, null is returned.
    /// </remarks>
    class ObjectHelper<T> where T : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase 
    {
        #region Get Server Object
        /// <summary>
        /// Get Server Object function, finds the corresponding client-side object for a dataContract.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dcObj"></param>
        /// <param name="proxyParent"></param>
        /// <returns>ObjectBase or null if none is found</returns>
        internal static T GetServerObject(Session session, ObjectBase dcObj, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase proxyParent)
        {
            // Check the cache to see if our object is in there
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase retValue = null;
            // A null data contract yields null without touching the session.
            if (dcObj != null)
            {
                // The OID is cast to Int32 because the object cache is keyed by Int32.
                Int32 lOid = (Int32)dcObj.OID;
                Architecture.Caches.ObjectCache objectCache = session.ObjectCache;
                // An object not yet in the cache yields null; this helper never creates or loads
                // one, and proxyParent is not used.
                if (objectCache.ContainsKey(lOid))
                {
                    retValue = objectCache[lOid];
                }
            }
            // The cast throws InvalidCastException if the cached object is not a T; null passes
            // through unchanged.
            return (T)retValue;
        }
        #endregion
    }
}
