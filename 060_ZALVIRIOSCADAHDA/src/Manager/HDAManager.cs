/*
 * Builds and runs the workers for history data. Start first launches an AggregationsWorker and
 * then groups data sources by database config. Each group gets one StoreWorker holding the list of
 * sources it serves, and each source gets a SubscribeWorker paired with its store worker. Stop
 * works in reverse: it signals the aggregation worker, stops the subscribers, and then waits a
 * bounded time for the store workers. The redundancy calls and engine lookup only act on the
 * subscribers created by Start.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Database.DataCache;
using ZALVIRIO.SCADA.HDA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.HDA.Common;
using ZALVIRIO.SCADA.DataHelper;
using ZALVIRIO.SCADA.Database.Interfaces;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.HDA.Manager
{
    public class HDAManager
    {
        private readonly IProject _project;

        private readonly HDAConfig _config;

        private List<SubscribeWorker> _subscribeWorkers;

        private List<StoreWorker> _storeWorkers;

        private AggregationsWorker _aggregationsWorker;

        /// <summary>
        /// Built by Convert: the data sources each store worker writes for. Start reads it to set
        /// StoreWorker.DataSources.
        /// </summary>
        Dictionary<StoreWorker, List<DataSource>> StoreWorksDic = new Dictionary<StoreWorker,
            List<DataSource>>();

        public HDAManager(HDAConfig config, IProject project)
        {
            _config = config;
            _project = project;
        }

        private List<DataSource> Filter(List<DataSource> dataSources)
        {
            // Returns a copy of the list, so Convert never walks the config's own list.
            var newDataSources = dataSources.ToList();
            return newDataSources;
        }

        private Dictionary<DataSource, StoreWorker> Convert(List<DataSource> dataSources)
        {
            Dictionary<DataSource, StoreWorker> cache = new Dictionary<DataSource, StoreWorker>();
            for (var i = 0; i < dataSources.Count; i++)
            {
                var ds1 = dataSources[i];

                // Sources without a database config get no store worker and so no subscribe
                // worker.
                if (ds1?.DatabaseConfig == null)
                {
                    continue;
                }

                // The source was already merged into an earlier store worker, so it is only added
                // to that worker's list.
                if (cache.ContainsKey(ds1))
                {
                    StoreWorker storeWorker = cache[ds1];
                    StoreWorksDic[storeWorker].Add(ds1);
                    continue;
                }

                var storeWorker1 = CreateStoreWorker(ds1.DatabaseConfig, i);
                Logger.Trace("newStoreWorker "+ds1.ModuleName+" " + ds1.DatabaseConfig?.Config?.ServerName + " " + ds1.DatabaseConfig?.Config?.DatabaseName + " has been created.");
                _storeWorkers.Add(storeWorker1);
                
                if (!StoreWorksDic.ContainsKey(storeWorker1))
                {
                    List<DataSource> item = new List<DataSource>();
                    item.Add(ds1);
                    StoreWorksDic[storeWorker1] = item;
                }
                cache[ds1] = storeWorker1;
                // Looks ahead for later sources to merge. For example, with A, B, C where A and C
                // have equal configs, A creates W1 and marks C for it, and B creates W2. At i=2, C
                // joins W1's list, which gives two store workers and three cache entries.
                for (var j = i + 1; j < dataSources.Count; j++)
                {
                    var ds2 = dataSources[j];
  
                    // AlarmServer always gets a store worker of its own. Other sources share one
                    // when DatabaseConfig.Equals reports their configs equal.
                    if (ds2?.DatabaseConfig != null && ds1.ModuleName != "AlarmServer" && ds2.ModuleName != "AlarmServer" && ds1.DatabaseConfig.Equals(ds2.DatabaseConfig))
                    {
                        Logger.Debug("merge "+ ds1.ModuleName + " " + ds2.ModuleName);
                        cache[ds2] = cache[ds1];
                    }
                }
            }
            return cache;
        }



        public void Start()
        {

            // The aggregation worker starts even when there are no data sources to store.
            if (_config.DataAggregationSource != null)
            {
                _aggregationsWorker = new AggregationsWorker(_config.DataAggregationSource, _project);
                _aggregationsWorker.Start();
            }

            if (_config.DataSources == null || _config.DataSources.Count <= 0)
            {
                return;
            }

            // Shared disk-limit and GC managers are reset before any store worker starts.
            DiskLimitManagerFactory.Reset();
            GccollectManagerFactory.Reset();

            // Both lists are created before Convert, which adds store workers to _storeWorkers.
            _subscribeWorkers = new List<SubscribeWorker>();
            _storeWorkers = new List<StoreWorker>();
            var storeWorkers = Convert(Filter(_config.DataSources));
            // Each store worker gets its source list before it starts.
            foreach ( var  i in _storeWorkers)
            {
                i.DataSources = StoreWorksDic[i];
                i?.Start();
            }

            // One subscribe worker per source that has a database config, bound to the store
            // worker chosen in Convert.
            foreach (var kvp in storeWorkers)
            {
                var subscribeWorker = new SubscribeWorker(kvp.Key, kvp.Value, _project);
                subscribeWorker?.Start();
                _subscribeWorkers.Add(subscribeWorker);
            }
            if (_config.ExtionItemGroup != null)
            {
                _config.ExtionItemGroup.Start();
            }
        }

        private StoreWorker CreateStoreWorker(DatabaseConfig databaseConfig, int index = 0)
        {
            return new StoreWorker(databaseConfig, _project);
        }

        public void Stop()
        {
            try
            {
                // The aggregation stop is not awaited, so its thread may still be finishing when
                // Stop returns.
                _aggregationsWorker?.StopAsync();
                if (_subscribeWorkers != null)
                {
                    foreach (var sw in _subscribeWorkers)
                    {
                        sw.Stop();
                    }
                    _subscribeWorkers = null;
                }
                if (_storeWorkers != null)
                {
                    List<Task<bool>> list = new List<Task<bool>>();
                    foreach (var sw in _storeWorkers)
                    {
                        list.Add(sw.StopAsync());
                    }

                    if (list.Any())
                    {
                        int timeout = 20;
                     
                        var tasks=list.ToArray();
                        // One shared 20-second limit covers all store workers. A timeout is logged
                        // and the stop still continues.
                        bool wait = Task.WaitAll(tasks, TimeSpan.FromSeconds(timeout));
                        if (!wait)
                        {
                            Logger.Error($"{nameof(HDAManager)} wait {timeout}s timeout");
                        }
                    }

                    _storeWorkers = null;
                }

                DiskLimitManagerFactory.Reset();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        public void RddcStart()
        {
            if (_subscribeWorkers == null)
                return;
            foreach (var sw in _subscribeWorkers)
            {
                sw.RddcStart();
            }
        }

        public void RddcStop()
        {
            if (_subscribeWorkers == null)
                return;
            foreach (var sw in _subscribeWorkers)
            {
                sw.RddcStop();
            }
        }

        public DBEngine GetDBEngineByModuleName(string moduleName)
        {
            // Matches by substring, so "Alarm" would find "AlarmServer". Returns null before
            // Start, after Stop, or when no module matches.
            return _subscribeWorkers?.FirstOrDefault(sw => sw.DataSource.ModuleName.Contains(moduleName))?.StoreWorker?.DBEngine;
        }
    }
}
