using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Change handlers of ClusterJob's collections, written like those of the other server objects (see GridBoard): each
    /// sends the user's change to the server inside a transaction; Comments returns the new collection record.
    /// </summary>
    public sealed partial class ClusterJob
    {
        private int OnJobsAdding(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().JobsAdd(OID, ((Job)args.Item).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnJobsRemoving(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().JobsRemove(OID, _fieldJobs.IndexOf((Job)args.Item));
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnJobsClearing(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().JobsClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnJobsSwapping(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().JobsSwap(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnJobsMoving(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().JobsMove(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInAllClustersAdding(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().RecipesInAllClustersAdd(OID, ((ClusterRecipe)args.Item).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInAllClustersRemoving(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesInAllClustersRemove(OID, _fieldRecipesInAllClusters.IndexOf((ClusterRecipe)args.Item));
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInAllClustersClearing(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesInAllClustersClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, _fieldExternalLinks.IndexOf((ExternalLink)args.Item));
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCompMaxSetupCountsAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().CompMaxSetupCountsAdd(OID, ((Component)args.Key).OID, ((ComponentMaxSetupCount)args.Value).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCompMaxSetupCountsRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CompMaxSetupCountsRemove(OID, ((Component)args.Key).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCompMaxSetupCountsClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CompMaxSetupCountsClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnXMLClusterParamsAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().XMLClusterParamsAdd(OID, (string)args.Key, ((StreamWrapper)args.Value).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnXMLClusterParamsRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().XMLClusterParamsRemove(OID, (string)args.Key);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnXMLClusterParamsClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().XMLClusterParamsClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnClusterRecipesAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().ClusterRecipesAdd(OID, (string)args.Key, ((ClusterRecipe)args.Value).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnClusterRecipesRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ClusterRecipesRemove(OID, (string)args.Key);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnClusterRecipesClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ClusterRecipesClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInclusiveAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().RecipesInclusiveAdd(OID, (string)args.Key, ((ClusterRecipeList)args.Value).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInclusiveRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesInclusiveRemove(OID, (string)args.Key);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesInclusiveClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesInclusiveClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesExclusiveAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().RecipesExclusiveAdd(OID, (string)args.Key, ((ClusterRecipeList)args.Value).OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesExclusiveRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesExclusiveRemove(OID, (string)args.Key);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnRecipesExclusiveClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().RecipesExclusiveClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                oid = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                transactionScope.Commit();
            }
            return oid;
        }
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                transactionScope.Commit();
            }
            return oid;
        }
    }
}
