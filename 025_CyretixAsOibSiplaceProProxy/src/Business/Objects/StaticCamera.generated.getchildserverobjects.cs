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
    /// Auto generated class for GetChildServerObjects code.
    /// </summary>
    public sealed partial class StaticCamera : NonServerObjectBase
    {
        #region Overridden GetChildServerObjects Methods

        /// <summary>
        /// Use internally to gather all the server objects that dervie from ServerObjectBase
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only include already loaded objects</param>
        /// <param name="nHierarchyLevel">The hierarchy level number we found them at</param>
        /// <param name="dictServerObjects">Dictionary of all the objects that were found.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Since IStaticCamera has no children, no implementation is required
        }

        #endregion
    }
}
