/*
 * Routes scripts by dispatcher id: non-negative ids go to the matching ScriptDispatcher, negative
 * ids to a shared TaskPoolManager that runs them as parallel tasks. Start creates dispatcher 0 and
 * the task pool; other dispatchers must be added with RegisterDispatcher after Start. Stop halts
 * every dispatcher, forgets them and stops the task pool, and the status getters read each
 * dispatcher's ScriptNoInfo.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    /// <summary>
    /// 脚本调度中心
    /// </summary>
    public class ScriptPoolManager
    {
        private bool _isStarted;
        private ConcurrentDictionary<int, ScriptDispatcher> _scriptPools;

        private TaskPoolManager _taskPools;
        /// <summary>
        /// Created on first use, so ScriptPools and TaskPools are never null, even after Stop.
        /// </summary>
        protected ConcurrentDictionary<int, ScriptDispatcher> ScriptPools => _scriptPools ?? (_scriptPools = new ConcurrentDictionary<int, ScriptDispatcher>());
        protected TaskPoolManager TaskPools => _taskPools ?? (_taskPools = new TaskPoolManager());

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }

            _isStarted = true;
            TaskPools.Start();
            var dis = new ScriptDispatcher(0);
            ScriptPools.TryAdd(0, dis);
            dis.Start();
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }
            _isStarted = false;
            foreach (var item in ScriptPools.Values)
            {
                item.Stop();
            }
            ScriptPools.Clear();
            TaskPools.Stop();
        }

        public void RegisterDispatcher(int id)
        {
            // Calls before Start or with a negative id are ignored; an id that already exists
            // keeps its running dispatcher.
            if (!_isStarted || id < 0)
            {
                return;
            }
            if (!ScriptPools.ContainsKey(id))
            {
                var dis = new ScriptDispatcher(id);
                ScriptPools.TryAdd(id, dis);
                dis.Start();
            }
        }

        /// <summary>
        /// 调用编程对象中心队列
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fullName"></param>
        /// <param name="content"></param>
        /// <param name="sender"></param>
        /// <returns></returns>
        public bool AddScriptCopntent(int id, string fullName, string content, EventSender sender)
        {
            if (!_isStarted)
            {
                return false;
            }
            if (id < 0)
            {
                // Reports true once queued, without waiting for or checking the task's outcome.
                TaskPools.ExecuteTask(fullName, content, sender);
                return true;
            }
            // False when no dispatcher has this id, e.g. 3 before RegisterDispatcher(3), or when
            // that dispatcher refuses the script.
            return ScriptPools.TryGetValue(id, out ScriptDispatcher dispatcher) && dispatcher.AddScriptDispatcher(fullName, content, sender);
        }

        /// <summary>
        /// 获取线程号信息
        /// </summary>
        /// <param name="nos"></param>
        /// <returns></returns>
        public List<ScriptNoInfo> GetScriptNoInfo(List<int> nos)
        {
            List<ScriptNoInfo> infos = new List<ScriptNoInfo>();
            foreach (var id in nos)
            {
                // Unknown ids are skipped and the result follows the input order; a repeated id
                // adds the same instance twice, as each dispatcher returns its one status object.
                if (ScriptPools.ContainsKey(id))
                {
                    infos.Add(ScriptPools[id].GetScriptNoInfo());
                }
            }
            return infos;
        }

        /// <summary>
        /// 获取线程池信息
        /// </summary>
        /// <returns></returns>
        public List<ScriptNoInfo> GetAllScriptNoInfo()
        {
            List<ScriptNoInfo> infos = new List<ScriptNoInfo>();
            // Order follows dictionary enumeration, which is not tied to id.
            foreach (var item in ScriptPools.Values)
            {
                infos.Add(item.GetScriptNoInfo());
            }
            return infos;
        }

        public void StopCurrentScript(int no)
        {
            // An unknown number is ignored.
            if (ScriptPools.ContainsKey(no))
            {
                ScriptPools[no].StopCurrentScript();
            }
        }
    }
}
