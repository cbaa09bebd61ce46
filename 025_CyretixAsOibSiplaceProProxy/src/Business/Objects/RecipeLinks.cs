using System;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using CD = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ContractObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using ContractNonServerObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// An optimizer link of a recipe (see OptimizationLinks). Like FiducialLink it is a read-only leaf loaded with
    /// its recipe: it takes over the common values of its data (type, OID), holds no child objects and is not
    /// reloaded on its own.
    /// </summary>
    [Serializable]
    public abstract class RecipeLink<TData> : NonServerObjectBase where TData : ContractNonServerObjectBase
    {
        internal RecipeLink(Session session, TData data, AssociationId aid) : base(session)
        {
            LoadData(data);
            _aid = aid;
        }

        internal override void LoadDataFromBase(ContractObjectBase data)
        {
            var concrete = data as TData;
            if (concrete != null)
                LoadData(concrete);
        }

        private void LoadData(TData data)
        {
            // treat as non-serializable to prevent recipe from unloading (as FiducialLink)
            data.Persistible = false;
            data.IsResourceObject = false;
            base.LoadData(data);
        }

        public override IObject FindObject(int nOid) { return null; }
        public override IObject FindObjectDeep(int nOid) { return null; }
        public override IObject FindServerObject(int nServerObjectId) { return null; }
        public override IObject InternalFindObject(int nOid) { return null; }
        public override IObject InternalFindObjectDeep(int nOid) { return null; }
        public override IObject InternalFindServerObject(int nServerObjectId) { return null; }
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) { }
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) { }
        public override void GetChildSubObjects(List<IObject> childObjects) { }
        public override void InternalGetChildSubObjects(List<IObject> childObjects) { }
        /// <summary>Not supported: links are reloaded with their recipe.</summary>
        public override void Reload() { }
    }

    /// <summary>Optimizer panel link of a recipe.</summary>
    [Serializable]
    public sealed class PanelLink : RecipeLink<CD.PanelLink>
    {
        internal PanelLink(Session session, CD.PanelLink data, AssociationId aid, Recipe parentRecipe) : base(session, data, aid) { }
    }

    /// <summary>Optimizer placement link of a recipe.</summary>
    [Serializable]
    public sealed class PlacementLink : RecipeLink<CD.PlacementLink>
    {
        internal PlacementLink(Session session, CD.PlacementLink data, AssociationId aid, Recipe parentRecipe) : base(session, data, aid) { }
    }

    /// <summary>Optimizer pickup link of a recipe.</summary>
    [Serializable]
    public sealed class PickupLink : RecipeLink<CD.PickupLink>
    {
        internal PickupLink(Session session, CD.PickupLink data, AssociationId aid) : base(session, data, aid) { }
    }
}
