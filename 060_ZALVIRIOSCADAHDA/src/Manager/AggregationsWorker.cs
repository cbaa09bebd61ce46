/*
 * Creates database retention policies and query rules for the configured data aggregations on a
 * background thread. The constructor indexes retention policies and aggregations by name. Start
 * launches a thread that calls CreateAggregation every 10 seconds until every pending aggregation
 * is done or Running is cleared. Each pass opens a short-lived DBEngine for each aggregation and
 * drops an entry once its query rule is created or it cannot be processed. StopAsync clears
 * Running and waits on the event that the thread sets when it exits.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.HDA.Common;
using ZALVIRIO.SCADA.HDA.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.DataCache;
using ZALVIRIO.SCADA.Database.Services;

namespace ZALVIRIO.SCADA.HDA.Manager
{
    public class AggregationsWorker
    {
        private Thread _thread;

        /// <summary>
        /// Set by HandleStop when the thread exits. StopAsync waits on it, and an auto-reset event
        /// releases one waiter per Set.
        /// </summary>
        private readonly AutoResetEvent _stopAsyncRestEvent = new AutoResetEvent(false);
        /// <summary>
        /// 聚合源定义
        /// </summary>
        private DataAggregationSource _dataAggregationSource;
        /// <summary>
        /// 数据库客户端
        /// </summary>
        public DatabaseConfig DatabaseConfig { get; private set; }

        public DBEngine DBEngine { get; private set; }

        public bool Running { get; private set; }

        private readonly IProject _project;

        /// <summary>
        /// Retention policies by name. A query rule's RetentionPolicyName picks its entry here.
        /// </summary>
        Dictionary<string, RPConfig> RPConfigs_dic = new Dictionary<string, RPConfig>();
        /// <summary>
        /// Aggregations still waiting to be created. Entries are removed as they succeed or are
        /// skipped.
        /// </summary>
        Dictionary<string, DataAggregation> DataAggregation_dic = new Dictionary<string, DataAggregation>();

        public AggregationsWorker(DataAggregationSource dataAggregationSource, IProject project)
        {
            _dataAggregationSource = dataAggregationSource;
            _project = project;
            Init();
        }
        /// <summary>
        /// Uses the given dictionaries as they are, without Init. _project stays unset, so
        /// CreateDBEngine cannot fill a blank database name from it.
        /// </summary>
        public AggregationsWorker(Dictionary<string, RPConfig> rPConfigs_dic, Dictionary<string, DataAggregation> dataAggregation_dic)
        {
            DataAggregation_dic = dataAggregation_dic;
            RPConfigs_dic = rPConfigs_dic;
        }
        private void Init()
        {
            try
            {
                // Dictionary.Add throws on a duplicate name. The catch then logs it and skips the
                // rest of the items, but keeps the entries already added.
                foreach (var item in _dataAggregationSource.RetentionPolicyConfigs)
                {
                    RPConfigs_dic.Add(item.Name, item);
                }
                foreach (var item in _dataAggregationSource.DataAggregations)
                {
                    DataAggregation_dic.Add(item.Name, item);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"初始化失败 {ex.ToString()}");
            }

        }

        public void Start()
        {
            // A second Start while running does nothing.
            if (Running)
                return;
            Running = true;
            // A background thread does not keep the process alive on shutdown.
            _thread = new Thread(Handle)
            {
                IsBackground = true
            };
            _thread.Start();
        }

        private void HandleStart()
        {}

        private void Handle()
        {
            HandleStart();
            HandleLoop();
            HandleStop();
        }

        private void HandleStop()
        {
            try
            {
                // Running is cleared here too, because the loop can end on its own when nothing is
                // left to create.
                Running = false;
                _stopAsyncRestEvent.Set();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
        private DBEngine CreateDBEngine(DatabaseConfig databaseConfig)
        {
            // A blank database name is filled with the project name, and this changes the shared
            // config object.
            if (string.IsNullOrWhiteSpace(databaseConfig.Config.DatabaseName))
            {
                databaseConfig.Config.DatabaseName = _project.Name;
            }
            IDBClient client = databaseConfig.CreateClient(DatabaseLogger.CreateDatabaseLogger());
            // Only clients that expose InfluxDB access report a data directory. When one does and
            // a disk-space limit is set, that limit then watches the directory.
            string localpath = (client as IInfluxDBAccess)?.GetDataDirLocation();
            if (localpath != null)
            {
                if (databaseConfig.DatabaseStrategies?.DiskSpaceLimit != null)
                {
                    databaseConfig.DatabaseStrategies.DiskSpaceLimit.StorageDir = localpath;
                }
            }
            return new DBEngine(DatabaseLogger.CreateDatabaseLogger(), null)
            {
                DBClient = client
            };
        }

        void HandleLoop()
        {
            // Retries every 10 seconds. For example, if 2 of 3 aggregations succeed on the first
            // pass, only the third is tried 10 seconds later. The loop ends once the dictionary is
            // empty.
            while (Running && DataAggregation_dic.Count > 0)
            {
                CreateAggregation(DataAggregation_dic);
                Thread.Sleep(10000);
            }
        }
        public void CreateAggregation(Dictionary<string, DataAggregation> dataAggregation_dic)
        {
            var removelist = new List<string>();
            try
            {
                foreach (var item in dataAggregation_dic)
                {
                    var QueryRuleCongf = item.Value.QueryRuleConfig;
                    var databaseconfig = QueryRuleCongf?.DesDbConfig;
                    // Entries with no destination database config or no retention policy name are
                    // removed for good, not retried.
                    if (databaseconfig != null && QueryRuleCongf != null && !string.IsNullOrWhiteSpace(QueryRuleCongf.RetentionPolicyName))
                    {
                        using (var dBEngine = CreateDBEngine(databaseconfig))
                        {
                            try
                            {
                                // A retention policy is created only when its name is in
                                // RPConfigs_dic. Otherwise the query rule is still attempted.
                                if (RPConfigs_dic.ContainsKey(QueryRuleCongf.RetentionPolicyName))
                                {
                                    RPConfig rpconfig = RPConfigs_dic[QueryRuleCongf.RetentionPolicyName];
                                    dBEngine?.CreateRetentionPolicy(rpconfig.RetentionPolicyConfig);
                                }
                                // Convert.ToBoolean turns a null result into false, so the entry
                                // stays for the next pass.
                                if (Convert.ToBoolean(dBEngine?.CreateQueryRule(QueryRuleCongf)))
                                {
                                    removelist.Add(item.Key);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure is logged and the entry stays in the dictionary to be
                                // retried.
                                Logger.Warn($"创建规则查询失败{QueryRuleCongf.RetentionPolicyName},错误信息{ex.Message},堆栈信息:{ex.StackTrace}");
                            }
                            // The engine is stopped before the using block disposes it.
                            dBEngine?.Stop();
                        }
                    }
                    else
                    {
                        removelist.Add(item.Key);
                    }
                }
                // Removal waits until the loop ends, because changing a dictionary during foreach
                // throws.
                foreach (var item in removelist)
                {
                    dataAggregation_dic.Remove(item);
                }

            }
            catch (Exception ex)
            {
                Logger.Warn($"创建规则查询失败，错误信息{ex.Message},堆栈信息:{ex.StackTrace}");
            }

        }

        public Task<bool> StopAsync()
        {
            if (!Running)
            {
                return Task.FromResult(true);
            }
            // Clearing Running lets HandleLoop exit after its current sleep, which can take up to
            // 10 seconds plus one pass.
            Running = false;

            return Task.Factory.StartNew(() =>
            {
                int timeout = 15;
                // Waits up to 15 seconds for HandleStop's signal. The task's result is false on
                // timeout.
                bool wait = _stopAsyncRestEvent.WaitOne(TimeSpan.FromSeconds(timeout));
                if (!wait)
                {
                    Logger.Warn($"{nameof(AggregationsWorker)} wait {timeout}s timeout. Server is {DatabaseConfig?.Config?.ServerName}, database is {DatabaseConfig?.Config?.DatabaseName}");
                }
                return wait;
            });
        }
    }
}
