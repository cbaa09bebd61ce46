using System;
using System.Collections.Generic;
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
    /// Auto generated class for GetChildSubObjects code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden InternalGetChildSubObjects Methods

        /// <summary>
        /// Adds children sub objects to the array list
        /// e.g., Piece.AddChildSubObjects(List<ISubObject>) calls
        /// PadDevice.AddChildSubObjects(List<ISubObject>), which calls
        /// BaseClasses.Device.AddChildSubObjects(List<ISubObject>) which adds its child
        /// These would only be sub objects
        /// </summary>
        /// <param name="childObjects">Array of ISubObject</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            // Since IStaticCamera has no children, no implementation is required
        }

        #endregion
    }
}
