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
    /// Auto generated class for deep search code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden DeepFind Methods

        /// <summary>
        /// Use internally to find objects in this object and its
        /// property proxy objects. As you can see it is a recursive call. Note that every object
        /// checks itself first, then it goes down a level and checks its properties down to the
        /// child object properties. it will never find an object that lives as a child to a child
        /// because it won't execute down past the first level - you have to write your own check
        /// for that. The default implementation call calles 'OnInternalFindObjectDeep(int nOid)' to
        /// allow for hand written code in the partial classes.
        /// </summary>
        /// <param name="nOid">The Object Id of the object to find</param>
        /// <returns>The object if found, else null</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;

                if (OID == nOid)
                {
                    return this;
                }

                // Does not work to find objects hidden behind streams

                if (this._fieldType == null && this._fieldTypeId.IsLoaded)
                {
                    // The coupler is resolved here, so a deep search can create the CameraType
                    // proxy as a side effect.
                    this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.CameraType>(SessionInstance, this._fieldTypeId);
                }
                if (this._fieldType != null)
                {
                    // The type is searched before its own OID is compared, so a match inside the
                    // type wins over the type itself.
                    foundObject = this._fieldType.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (this._fieldType.OID == nOid)
                    {
                        return this._fieldType;
                    }
                }

                // Hand-written partial code is consulted only when neither this object nor its
                // type matched.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (System.Exception ex) 
            {
               Logger.DoLog("StaticCamera.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
               throw;
            }
        }

        #endregion
    }
}
