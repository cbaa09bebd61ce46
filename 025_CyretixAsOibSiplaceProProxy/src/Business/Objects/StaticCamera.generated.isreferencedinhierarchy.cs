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
    /// Auto generated class for IsReferencedInHierarchy code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden IsReferencedInHierarchy Methods

        /// <summary>
        /// Use internally to determine whether this object or its
        /// property proxy objects reference the object specified by nOid. Every object
        /// checks itself first, then it goes down a level and checks its properties.
        /// The default implementation calls 'OnInternalIsReferencedInHierarchy(int nOid)' to
        /// allow for hand written code in the partial classes.
        /// </summary>
        /// <param name="nOid">The Object Id of the object to find</param>
        /// <returns>True if the object is referenced, else false</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                // Does not work to find objects hidden behind streams

                if (this._fieldType != null)
                {
                    // The nested check is done first, and the type's own OID is then compared
                    // directly as a fallback.
                    if (this._fieldType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (this._fieldType.OID == nOid)
                    {
                        return true;
                    }
                }


                // Custom partial code gets the final say only when nothing above matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception ex) 
            {
               Logger.DoLog("StaticCamera.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        #endregion
    }
}
