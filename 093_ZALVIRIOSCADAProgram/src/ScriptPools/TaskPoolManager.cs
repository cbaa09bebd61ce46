/*
 * Runs scripts as parallel tasks, at most ten at once and one per full name. ExecuteTask only
 * enqueues; the Scan thread started by Start takes at most one item every 50 ms and starts a task
 * for it, and each task removes its name from the pool when done, freeing the slot. Stop ends the
 * scan, disposes tracked tasks and drops the queue.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    public class TaskPoolManager
    {
        private bool _isStarted;
        private ConcurrentDictionary<string, Task> _taskPools = new ConcurrentDictionary<string, Task>();
        private ConcurrentQueue<ScriptInfo> _scriptInfos;
        protected ConcurrentQueue<ScriptInfo> ScriptInfos => _scriptInfos ?? (_scriptInfos = new ConcurrentQueue<ScriptInfo>());

        public void ExecuteTask(string fullName, string content, EventSender sender)
        {
            if (!_isStarted)
            {
                return;
            }
            ScriptInfos.Enqueue(new ScriptInfo(fullName, content, sender));
        }

        private void Execute(string fullName, string content, EventSender sender)
        {
            try
            {
                var project = ServerHostManager.GetServerHost().Project;
                project.ScriptManager.Execute(content, project);
            }
            catch (Exception e)
            {
                Common.Log.Logger.Warn($"script {fullName} execute fail : {Environment.NewLine}{e.Message}");
            }
            finally
            {
                _taskPools.TryRemove(fullName, out Task task);
            }
        }

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;
            // Made before the thread starts, so the thread and the first ExecuteTask use one queue.
            _scriptInfos = new ConcurrentQueue<ScriptInfo>();
            new Thread(Scan).Start();
        }

        private void Scan()
        {
            while (_isStarted)
            {
                try
                {
                    // At ten running tasks nothing is dequeued; continue still passes through
                    // finally, so the check repeats every 50 ms.
                    if (_taskPools.Count >= 10)
                    {
                        continue;
                    }
                    if (ScriptInfos.TryDequeue(out ScriptInfo info))
                    {
                        // A script whose full name is still running is dequeued and discarded, not
                        // requeued: two queued runs of one name during its run are both lost.
                        if (_taskPools.ContainsKey(info.FullName))
                        {
                            continue;
                        }
                        var task = new Task(() => { Execute(info.FullName, info.Content, info.EventSender); });
                        if (_taskPools.TryAdd(info.FullName, task))
                        {
                            task.Start();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    // One dequeue per pass caps task starts at about 20 per second.
                    Thread.Sleep(50);
                }
            }
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }
            _isStarted = false;
            foreach (var item in _taskPools.Values)
            {
                try
                {
                    // Dispose throws on a task that has not finished, which this catch absorbs;
                    // running tasks keep going.
                    item?.Dispose();
                }
                catch { }
            }
            // Pending scripts are discarded; the next read of ScriptInfos makes a fresh queue.
            _scriptInfos = null;
            _taskPools.Clear();
        }
    }
}
