using System;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Auto generated class for FindObject code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden InternalFindObject Methods

        /// <summary>
        /// Use internally to find the object specified by nOid.  
        /// </summary>
        /// <param name="nOid">The Object Id of the object to find</param>
        /// <returns>The object if found, else null</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Only this object's own OID is compared here; the Type reference is never
                // searched at this level.
                if (OID == nOid)
                {
                    return this;
                }

                IObject obj = null;

                // Did not Find object in this branch, so call custom code for leaf
                obj = OnInternalFindObject(nOid);

                // Returns whatever the custom hook gives back, which may be null.
                return obj;
            }
            catch (System.Exception ex) 
            {
               Logger.DoLog("StaticCamera.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        #endregion
    }
}
