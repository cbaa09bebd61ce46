/*
 * Keeps recipes per equipment code and lot code in a data cache that is built from the database
 * config and run by Start and Stop. A second request cache is wired up in Init. GetRecipeItem
 * reads recipes from the data cache. EapCallRecipe falls back to calling Require on the request
 * cache, then polls until a recipe appears or the timeout passes. Collections raised by the
 * request cache's ReceivedEvent are converted, stored through AddRecipeList and then emptied.
 * Update, cancel and clear go straight to the data cache and report their outcome in an
 * InvokeMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper.Utility;
using ZALVIRIO.SCADA.Recipe.CacheManager;
using ZALVIRIO.SCADA.Recipe.Models;

namespace ZALVIRIO.SCADA.Recipe.CacheManager
{
    public class RecipeManager
    {
        //程序执行时缓存
        public ConcurrentDictionary<string, RecipeCache> ExcuteCache = new ConcurrentDictionary<string, RecipeCache>();
        // 实例
        RecipeCache cache;
        IDbConfig _dbconfig;
        RecipeDataCache _dataCache;
        public RecipeManager(IDbConfig config)
        {
            _dbconfig = config;
            Init();
        }
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            _dataCache.Start();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            _dataCache?.Stop();
        }
        #region 公共方法
        /// <summary>
        /// 触发配方获取
        /// </summary>
        /// <param name="equipmentCode">设备号</param>
        /// <param name="lotcode">工单号</param>
        /// <returns></returns>
        public RecipeItem EapCallRecipe(string equipmentCode, string lotcode, int timeOut = 5000)
        {
            RecipeItem item = GetRecipeItem(equipmentCode, lotcode);
            if (item == null)
            {
                // Runs only when the first lookup misses. The result is then read back through
                // GetRecipeItem, not from this call.
                cache.Require(equipmentCode, lotcode);
                DateTime start = DateTime.Now;
                while ((DateTime.Now - start).TotalMilliseconds < timeOut)
                {
                    System.Threading.Thread.Sleep(1000);
                    item = GetRecipeItem(equipmentCode, lotcode);
                    if (item != null)
                    {
                        break;
                    }
                }
            }
            return item;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public InvokeMessage UpdateTaskCache(RecipeItem item)
        {
            InvokeMessage message = new InvokeMessage() { IsSuccess = false };
            RecipeModel model = RecipeDataCache.CreateRecipe(item);
            if (_dataCache.Get(item.EquipmentCode, item.LotCode) == null)
            {
                message.IsSuccess = false;
                message.ErrorMsg = $"没有更新的任务！";
                return message;
            }
            else
            {
                _dataCache.Update(item.EquipmentCode, item.LotCode, model);
            }
            message.IsSuccess = true;
            return message;
        }
        /// <summary>
        /// 数据库方法
        /// </summary>
        /// <returns></returns>
        public void AddRecipeList(List<RecipeItem> taskItems)
        {
            var data = taskItems.GroupBy(p => p.EquipmentCode);
            foreach (var item in data)
            {
                List<RecipeModel> models = new List<RecipeModel>();
                foreach (var v in item)
                {
                    RecipeModel model = RecipeDataCache.CreateRecipe(v);
                    if (model != null)
                    {
                        models.Add(model);
                    }
                }
                _dataCache.Add(item.Key, models);
            }
        }
        /// <summary>
        /// 取消配方信息
        /// </summary>
        /// <param name="equipmentCode">设备名</param>
        /// <param name="lotCode">工单号</param>
        /// <returns></returns>
        public InvokeMessage CancleRecipe(string equipmentCode, string lotCode)
        {
            InvokeMessage message = new InvokeMessage() { IsSuccess = false };
            if (_dataCache.Remove(equipmentCode, lotCode))
            {
                message.IsSuccess = true;
                return message;
            }
            message.ErrorMsg = $"配方不存在!";
            return message;
        }


        /// <summary>
        /// 清除配方
        /// </summary>
        /// <param name="equipmentCode"></param>
        /// <returns></returns>
        public InvokeMessage ClearRecipeCache(string equipmentCode)
        {
            InvokeMessage message = new InvokeMessage() { IsSuccess = false };
            if (_dataCache.RemoveCollection(equipmentCode))
            {
                message.IsSuccess = true;
                return message;
            }
            message.ErrorMsg = $"无该设备信息!";
            return message;
        }

        public RecipeItem GetRecipeItem(string equipmentCode, string lotcode)
        {
            // Lot codes are trimmed on both sides before comparing, so " L1 " matches "L1". If
            // several recipes share the lot, the first one found is used.
            RecipeModel hisRecipeResponse = _dataCache.GetCollectionCache(equipmentCode).BaseCollection.Values.Where(m => m.LotCode.Trim() == lotcode.Trim()).FirstOrDefault();
            if (hisRecipeResponse != null)
            {
                return RecipeDataCache.CreateItem(hisRecipeResponse);
            }
            return null;
        }
        #endregion 公共方法
        
        #region 私有方法

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Setup errors are logged instead of thrown, so the constructor still returns if the
            // data cache or request cache cannot be built.
            try
            {
                _dataCache = new RecipeDataCache(_dbconfig);
                cache = new RecipeCache();
                // Hands AddTaskItem to the request cache and subscribes to its ReceivedEvent. This
                // is how fetched recipes reach the data cache.
                cache.AddFunc2 = AddTaskItem;
                cache.ReceivedEvent += Task_ReceivedEvent;
            }
            catch (Exception e)
            {
                Logger.Warn("RecipeManager Database Init " + e.Message);
            }
        }
        /// <summary>
        /// 接收到添加配方信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Task_ReceivedEvent(object sender, CacheItemArg<RecipeCollection> e)
        {
            var value = e.Item;
            // The keys are copied to a list first, so the removals below do not change the
            // collection while it is being read. Null items are skipped before storage.
            List<string> keys = value.BaseCollection.Keys.ToList();
            AddRecipeList(keys.Select(k => value.GetT(k)).Where(t => t != null).ToList());
            foreach (var item in keys)
            {
                // Empties the received collection once its items have been stored in the data
                // cache.
                value.Remove(item);
            }
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="equipmentCode"></param>
        /// <param name="recipeNo"></param>
        /// <returns></returns>
        public RecipeCollection AddTaskItem(string equipmentCode, string recipeNo)
        {
            // Wraps the one item found for the equipment code in a new collection, keyed by that
            // equipment code.
            RecipeCollection collection = new RecipeCollection();
            RecipeItem item = GetEntity(equipmentCode, recipeNo);
            collection.Add(equipmentCode, item);
            return collection;
        }

        public virtual RecipeItem GetEntity(string equipmentCode, string recipeNo)
        {
            new RecipeCollection();
            return null;
        }
        #endregion 私有方法
    }

    public class RecipeCache : CacheManager<RecipeCollection>
    {
    }
    public class RecipeCollection : CollectionCache<RecipeItem>
    {
    }
}
