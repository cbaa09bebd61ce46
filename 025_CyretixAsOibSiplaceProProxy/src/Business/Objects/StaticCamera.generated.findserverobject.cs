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
    /// Auto generated class for FindServerObject code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden FindServerObject Methods

        /// <summary>
        /// Use internally to find objects in this object recursively from a server object point of view
        /// ignoring (what I think) is control hierarchy.
        /// </summary>
        /// <param name="nServerObjectId">The Object Id of the object to find</param>
        /// <returns>The object if found, else null</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject ret_val = null;

                // Check Type
                if (this._fieldTypeId.IsLoaded && this._fieldTypeId.OID == nServerObjectId)
                {
                    if (this._fieldType == null)
                    {
                        // The proxy is created on demand here; line 819 dereferences it and
                        // assumes the creation did not return null.
                        this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.CameraType>(SessionInstance, this._fieldTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, (this._fieldType.ObjectType));
                    return this._fieldType;
                }

                // Reached only when the Type coupler did not match.
                ret_val = OnInternalFindServerObject(nServerObjectId);

                return ret_val;
            }
            catch (System.Exception ex) 
            {
               Logger.DoLog("StaticCamera.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        #endregion
    }
}
