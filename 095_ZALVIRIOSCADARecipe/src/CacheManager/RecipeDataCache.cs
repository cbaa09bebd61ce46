/*
 * Keeps recipe rows in memory, grouped by equipment code, with each equipment's rows keyed by lot
 * code. CacheInit reads the rows returned by the inherited GetAll, groups them by EquipmentCode
 * and passes each group to AddCache. Add goes through the same AddCache, so both paths fill the
 * inherited _cache dictionary. CreateRecipe and CreateItem convert between RecipeModel, which
 * holds the parameters as one JSON string, and RecipeItem, which holds them as a string
 * dictionary. Dispose empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.DataCache;
using ZALVIRIO.SCADA.Recipe.Models;

namespace ZALVIRIO.SCADA.Recipe.CacheManager
{
    /// <summary>
    /// recipe参数表缓存
    /// </summary>
    public class RecipeDataCache : ZALVIRIO.SCADA.DataCache.CacheManager<ZALVIRIO.SCADA.Recipe.Models.RecipeModel>, IDisposable
    {

        public RecipeDataCache(ZALVIRIO.SCADA.Helper.Utility.IDbConfig dbConfig) : base(dbConfig)
        {
            // The Init override below is empty, so this constructor body puts nothing into the
            // cache.
            Init();
        }

        public override void Init()
        {
        }

        public override void CacheInit()
        {
            try
            {
                var chartLst = GetAll();
                // A null result ends the fill with nothing cached. An empty list gives no groups
                // and so has the same effect.
                if (chartLst == null)
                {
                    return;
                }
                // For example, rows for equipment E1 with lots L1 and L2 and for E2 with lot L3
                // give two AddCache calls: E1 with two rows and E2 with one.
                foreach (var group in chartLst.GroupBy(q => q.EquipmentCode))
                {
                    AddCache(group.Key, group.ToList());
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message only and not rethrown, so groups added
                // before the failure stay cached.
                Common.Log.Logger.Error("CacheInit " + ex.Message);
            }
        }

        public override void Add(string equipmentCode, List<RecipeModel> recipeModel)
        {
            AddCache(equipmentCode, recipeModel);
        }

        private void AddCache(string equipmentCode, List<RecipeModel> recipeModel)
        {
            // An equipment code that already has a collection gets the new rows added into it
            // rather than replaced. Otherwise a fresh collection is filled and stored under the
            // code.
            if (_cache.ContainsKey(equipmentCode))
            {
                var cache = _cache[equipmentCode];
                foreach (var recipe in recipeModel)
                {
                    var key = recipe.LotCode;
                    cache.Add(key, recipe);
                }
            }
            else
            {
                var cache = new ZALVIRIO.SCADA.Helper.Utility.CollectionCache<RecipeModel>();
                foreach (var recipe in recipeModel)
                {
                    var key = recipe.LotCode;
                    cache.Add(key, recipe);
                }
                _cache[equipmentCode] = cache;

            }
        }

        public static ZALVIRIO.SCADA.Recipe.Models.RecipeModel CreateRecipe(RecipeItem item)
        {

            // A null input gives a null result instead of an exception.
            if (item is null)
            {
                return null;
            }
            RecipeModel chart = new RecipeModel
            {
                LotCode = item.LotCode,
                EquipmentCode = item.EquipmentCode,
                Parameters = JsonHelper.TransferObjectJsonSerialize(item?.Paras, false),
                NO = item.RecipeNO,
                Name = item.RecipeName,
            };
            return chart;
        }

        public static RecipeItem CreateItem(ZALVIRIO.SCADA.Recipe.Models.RecipeModel item)
        {

            if (item is null)
            {
                return null;
            }
            var dataItem = new RecipeItem
            {
                LotCode = item.LotCode,
                EquipmentCode = item.EquipmentCode,
                Paras = JsonHelper.JsonDeserialize<Dictionary<string, string>>(item?.Parameters),
                RecipeNO = item.NO,
                RecipeName = item.Name,
            };
            return dataItem;
        }


        public void Dispose()
        {
            // Removes every equipment entry at once.
            _cache.Clear();
        }
    }
}
