using ContractNonServerObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses
{
    /// <summary>
    /// Base of the sub-objects that live inside a server object (board sides, feeders, nozzle data ...). They are
    /// loaded together with their parent; their parent is set by the creator, not from the data contract.
    /// </summary>
    public abstract partial class NonServerObjectBase
    {
        /// <summary>A copy of this sub-object (same values and OID) that can be parented elsewhere.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Takes over the common contract values (type, OID, version flags), like NamedObjectBase.LoadData does for
        /// server objects.
        /// </summary>
        internal void LoadData(ContractNonServerObjectBase data)
        {
            lock (LockObject)
            {
                LoadOBData(data);
                OnLoadDataSpecialMappings(data);
            }
        }

        /// <summary>
        /// Called by LoadData after the common values are taken over; a sub-object maps here the contract values that
        /// need more than a plain copy.
        /// </summary>
        internal virtual void OnLoadDataSpecialMappings(ContractNonServerObjectBase data)
        {
        }
    }
}
