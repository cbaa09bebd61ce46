/*
 * Runs queued Python scripts one at a time on a dedicated thread per numbered dispatcher.
 * AddScriptDispatcher enqueues, Excuete drains the queue every 50 ms, and ExcueteContent runs each
 * entry on this dispatcher's own engine and reports through the shared ScriptNoInfo. Nothing is
 * accepted before Start; Stop aborts the thread, drops the queue and disposes the engine.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.Program.ScriptPools
{
    public class ScriptDispatcher
    {
        /// <summary>
        /// One status object for the dispatcher's whole life; GetScriptNoInfo returns this same
        /// instance, so callers see it change as runs start and end.
        /// </summary>
        private readonly ScriptNoInfo _scriptNoInfo;

        public int Id { get; set; }

        public bool IsStarted { get; private set; }
        private Thread _thread;
        private IScript _script;
        private ConcurrentQueue<ScriptInfo> _scripts;
        protected ConcurrentQueue<ScriptInfo> Scripts => _scripts ?? (_scripts = new ConcurrentQueue<ScriptInfo>())
            ;
        /// <summary>
        /// A fresh GUID per dispatcher, so each one asks the project for its own named engine.
        /// </summary>
        private string _engineName = Guid.NewGuid().ToString();

        public ScriptDispatcher(int id)
        {
            Id = id;
            _scriptNoInfo = new ScriptNoInfo() { ID = id };
        }
        public bool AddScriptDispatcher(string fullName, string content, EventSender sender)
        {
            if (!IsStarted || string.IsNullOrEmpty(content))
            {
                return false;
            }
            // Checked before enqueueing, so a queue at exactly 1000 still accepts one more and
            // reaches 1001; from 1001 on, scripts are rejected and logged.
            if (Scripts.Count > 1000)
            {
                Logger.Error($"#script 用户编程线程号{Id} 等待编程队列超过{Scripts.Count},脚本{fullName}放弃执行");
                return false;
            }
            Scripts.Enqueue(new ScriptInfo(fullName, content, sender));
            // Warns whenever the length after enqueueing is a multiple of 100, e.g. at 100 or 200
            // pending.
            if (Scripts.Count % 100 == 0)
            {
                Logger.Warn($"#script 用户编程线程号{Id} 等待编程队列超过{Scripts.Count}");
            }
            return true;
        }

        public void Start()
        {
            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            Init();
            // Made before the thread starts, so the thread and the first AddScriptDispatcher use one queue.
            _scripts = new ConcurrentQueue<ScriptInfo>();
            _thread = new Thread(Excuete);
            _thread.Start();
        }

        public void Stop()
        {
            if (!IsStarted)
            {
                return;
            }
            IsStarted = false;
            try
            {
                // Exceptions from the abort are swallowed so the queue and engine are still
                // released.
                _thread?.Abort();
            }
            catch
            {
            }

            // Scripts still queued are discarded; the next read of Scripts creates a new empty
            // queue.
            _scripts = null;
            _script?.Dispose();
        }

        private void Init()
        {
            _script = ServerHostManager.GetServerHost().Project.CreateEngine(_engineName, null, "Python");
        }

        private void Excuete()
        {
            while (IsStarted)
            {
                try
                {
                    while (Scripts.TryDequeue(out ScriptInfo info))
                    {
                        ExcueteContent(info);
                    }
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
                finally
                {
                    // Runs after each drain and after any failure, so the loop polls every 50 ms
                    // rather than spinning.
                    Thread.Sleep(50);
                }
            }
        }

        private void ExcueteContent(ScriptInfo info)
        {
            var project = ServerHostManager.GetServerHost().Project;
            var item = project.Objects[info.FullName] as ProgramItem;
            string msg = "";
            try
            {
                if (_script == null)
                {
                    Init();
                }
                _script.SetVariable("EventSender", info.EventSender);
                if (info.EventSender != null)
                {
                    // Prepends a Python line that rebinds EventSender to the event data's JSON in
                    // single quotes, escaping embedded quotes: data {"a":"it's"} gives EventSender
                    // = '{"a":"it\'s"}'. The ScriptInfo's Content is changed in place.
                    var eventString = "EventSender = '" + JsonConvert.SerializeObject(info.EventSender.EventData).Replace("'", "\\'") + "'";
                    info.Content = eventString + Environment.NewLine + info.Content;
                    _scriptNoInfo.Update(eventString);
                }
                else
                {
                    _scriptNoInfo.Update(string.Empty);
                }

                _script?.Execute(info.Content);
                item.CallBack();
            }
            catch (Exception e)
            {
                msg = $"{info.FullName} execute script fail:{Environment.NewLine}{e.Message}";
                Logger.Warn(msg);
            }
            // Outside the try, so it runs after success and failure alike; an empty msg marks
            // success, and anything End throws reaches the handler in Excuete.
            _scriptNoInfo.End(item, msg);
        }

        public ScriptNoInfo GetScriptNoInfo()
        {
            return _scriptNoInfo.Get(Scripts?.Count);
        }

        /// <summary>
        /// Aborts the running thread and starts a new one; scripts still queued are kept and run on
        /// the new thread. Where the abort is refused, the running thread is kept and none is added.
        /// </summary>
        public void StopCurrentScript()
        {
            try
            {
                _thread?.Abort();
            }
            catch (Exception e)
            {
                Logger.Info(e.ToString());
                return;
            }
            // If Stop has already cleared IsStarted, this new thread's loop ends at once.
            _thread = new Thread(Excuete);
            _thread.Start();
        }
    }
}
