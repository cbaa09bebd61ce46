using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>Child walks of Recipe, over the same members as its InternalFindObjectDeep (Recipe.NotificationsFindAndUndo.cs).</summary>
    public sealed partial class Recipe
    {
        private IEnumerable<object> ChildMembers()
        {
            return new object[] { _fieldSetup, _fieldComments, _fieldBoardElements, _fieldBoard2Elements, _fieldAdditionalOperationInformation, _fieldWaferLevelPackageBoardElements, _fieldExternalLinks, _fieldPrinterSetup };
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            if (OID == nServerObjectId)
                return this;
            foreach (object child in ChildMembers())
            {
                IObject found = child == null ? null : ((InternalIObject)child).InternalFindServerObject(nServerObjectId);
                if (found != null)
                    return found;
            }
            return OnInternalFindServerObject(nServerObjectId);
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            nHierarchyLevel++;
            foreach (object child in ChildMembers())
                if (child != null && !((IObject)child).IsResourceObject)
                    ((InternalIObject)child).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            foreach (object child in ChildMembers())
                if (child != null && !((IObject)child).IsResourceObject && !((IObject)child).IsNamedObject)
                    ((InternalIObject)child).InternalGetChildSubObjects(childObjects);
            OnInternalGetChildSubObjects(childObjects);
        }
    }
}
