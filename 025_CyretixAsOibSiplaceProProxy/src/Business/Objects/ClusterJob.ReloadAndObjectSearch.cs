using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Channel, reload and hierarchy search of ClusterJob, written like the other server objects (see Line):
    /// the search walks the job's collections.
    /// </summary>
    public sealed partial class ClusterJob
    {
        private Contracts.Service.Business.Objects.IClusterJob GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IClusterJob>("IClusterJob", SessionInstance);
        }

        private IEnumerable<object> ChildCollections()
        {
            return new object[] { _fieldJobs, _fieldCompMaxSetupCounts, _fieldXMLClusterParams, _fieldClusterRecipes, _fieldRecipesInAllClusters, _fieldRecipesInclusive, _fieldRecipesExclusive, _fieldComments, _fieldExternalLinks };
        }

        public override void Reload()
        {
            int port = 0;
            while (port < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref port);
                        continue;
                    }
                    LoadData(GetChannel().LoadNi(OID));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException e) { ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance); }
                catch (SocketException e) { ReliableChannelHelper.HandleCommunicationError(ref port, e, SessionInstance); }
                catch (Exception e)
                {
                    Logger.DoLog("ClusterJob.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        public override IObject FindObject(int nOid) { return InternalFindObject(nOid); }
        public override IObject FindObjectDeep(int nOid) { return InternalFindObjectDeep(nOid); }
        public override IObject FindServerObject(int nServerObjectId) { return InternalFindServerObject(nServerObjectId); }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");
            InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            InternalGetChildSubObjects(childObjects);
        }

        public override IObject InternalFindObject(int nOid)
        {
            if (OID == nOid)
                return this;
            return InternalFindSubObject(nOid) ?? OnInternalFindObject(nOid);
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            if (OID == nOid)
                return this;
            foreach (object child in ChildCollections())
            {
                if (child == null)
                    continue;
                IObject found = ((InternalIObject)child).InternalFindObjectDeep(nOid);
                if (found != null)
                    return found;
                if (((IObject)child).OID == nOid)
                    return (IObject)child;
            }
            return OnInternalFindObjectDeep(nOid);
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            if (OID == nServerObjectId)
                return this;
            foreach (object child in ChildCollections())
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
            foreach (object child in ChildCollections())
                if (child != null && !((IObject)child).IsResourceObject)
                    ((InternalIObject)child).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            foreach (object child in ChildCollections())
                if (child != null && !((IObject)child).IsResourceObject && !((IObject)child).IsNamedObject)
                    ((InternalIObject)child).InternalGetChildSubObjects(childObjects);
            OnInternalGetChildSubObjects(childObjects);
        }
    }
}
