/*
 * Keeps a cache of Python engines obtained from the project and runs expressions on them. An
 * engine is keyed by the expression text, or by the calling thread's managed id for expressions
 * that mention EventSender. Each Execute call creates the engine for its key if needed, runs the
 * expression under a lock on that engine in a fresh scope built from its MapObject, and records
 * the call time in EngineLastExecuteTime. Start launches a worker thread that periodically
 * disposes and removes engines idle for more than ten minutes. Stop ends that loop and disposes
 * every cached engine.
 */
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Server
{
    /// <summary>
    /// 脚本管理
    /// </summary>
    public class ScriptManager :IScriptManager
    {
        /// <summary>
        /// python引擎名称
        /// </summary>
        public const string PythonEngineName = "MELLARIAPythonEngine";

        /// <summary>
        /// 是否启动
        /// </summary>
        public bool IsStarted { get; set; }

        /// <summary>
        /// 项目
        /// </summary>
        private readonly IProject _project;

        /// <summary>
        /// 引擎名称与执行时间字典(key:engine name,value:datetime of last execute)
        /// </summary>
        public ConcurrentDictionary<string, DateTime> EngineLastExecuteTime = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// 引擎字典(key:engine name,value:PythonScript)
        /// </summary>
        public ConcurrentDictionary<string, PythonScript> Engines = new ConcurrentDictionary<string, PythonScript>();
        

        /// <summary>
        /// Constructor
        /// </summary>
        public ScriptManager(IProject project)
        {
            _project = project;
        }
        
        /// <summary>
        /// 启动扫描线程
        /// </summary>
        public void Start()
        {
            // A second Start while the loop is running returns without creating another thread.
            if (IsStarted)
                return;

            IsStarted = true;
            // The thread runs Scan until IsStarted becomes false, which is the flag Stop sets.
            var workThread = new Thread(Scan);
            workThread.Start();
        }

        /// <summary>
        /// 扫描线程工作
        /// </summary>
        /// <param name="obj"></param>
        private void Scan(object obj)
        {
            // Counts one-second passes, so the idle sweep runs only every few minutes while the
            // loop still checks IsStarted each second.
            int temp = 0;
            while (IsStarted)
            {
                try
                {
                    // Continue still passes through finally, so each skipped pass sleeps one
                    // second. Temp goes from 0 to 300 across 301 skipped passes and the sweep runs
                    // on the next one, about every 302 seconds.
                    if (temp <= 300)
                    {
                        temp++;
                        continue;
                    }
                    temp = 0;
                    var now = DateTime.Now;
                    var deleteKeys = new List<string>();
                    foreach (var time in EngineLastExecuteTime)
                    {
                        // A key last used 10.5 minutes ago is removed; one last used 9.9 minutes
                        // ago is kept until a later sweep.
                        if ((now - time.Value).TotalMinutes > 10.0)
                        {
                            try
                            {
                                // The engine leaves the cache before it is disposed, so a later
                                // Execute with the same key builds a new one.
                                Engines.TryRemove(time.Key, out var engine);
                                engine?.Dispose();
                                // Timestamps are removed after the loop instead of during
                                // enumeration. If disposal threw, the key is not added here, and
                                // the next sweep finds no engine for it and removes it then.
                                deleteKeys.Add(time.Key);
                                Logger.Trace("script manager 移除非活跃脚本引擎" + time.Key);
                            }
                            catch (Exception ex)
                            {
                                Logger.Trace($"script manager 移除脚本引擎{time.Key} 错误:{ex}");
                            }
                        }
                    }
                    foreach (var key in deleteKeys)
                    {
                        EngineLastExecuteTime.TryRemove(key, out var time);
                    }
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    // The sleep sits in finally so it runs on every pass, including counting
                    // passes and passes that threw; the loop never spins without pause.
                    Thread.Sleep(1000);
                }
              
            }
        }

        
        /// <summary>
        /// 停止线程
        /// </summary>
        public void Stop()
        {
            // The scan thread sees the flag only after its current pass and sleep finish.
            this.IsStarted = false;
            this.EngineLastExecuteTime.Clear();
            foreach (var engine in Engines)
            {
                // Engines are disposed while still in the dictionary, which is cleared afterwards.
                engine.Value.Dispose();
            }
            Engines.Clear();
        }

        /// <summary>
        /// 执行表达式代码
        /// </summary>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <param name="project"></param>
        /// <returns></returns>
        public object Execute(string expression, IProject project)
        {
            // Expressions that mention EventSender share one engine per thread. Any other
            // expression gets its own engine keyed by its exact text, so "a+1" and "a + 1" use two
            // engines.
            var key = expression.Contains("EventSender") ? Thread.CurrentThread.ManagedThreadId.ToString() : expression;
            if (!Engines.ContainsKey(key))
            {
                Logger.Trace("script manager 增加脚本引擎,线程号："+ key);
                // The engine comes from the project rather than being built here, and is named Ps_
                // followed by the 32 hex digits of a new GUID.
                var engine = _project.CreateEngine("Ps_" + Guid.NewGuid().ToString().Replace("-", ""), null, "Python") as PythonScript;
                // If two threads race for the same key, TryAdd keeps whichever engine was added
                // first, and the lookup below uses that stored engine.
                Engines.TryAdd(key, engine);
            }

            var pythonScript = Engines[key];
            try
            {
                object result = null;
                // Execution on one engine is serialized here, as in the generic Execute below.
                lock (pythonScript)
                {
                    // A new scope is built from MapObject on every call, so the expression runs
                    // against the engine's host objects and not against the PythonScript default
                    // scope.
                    var scope = pythonScript.CreateScope(pythonScript.MapObject);
                    result = pythonScript.Execute(expression, scope);
                }
                
                return result;
            }
            catch (SyntaxErrorException e)
            {
                // 解析表达式错误
                var msg = pythonScript.PythonEngine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            catch (Exception e)
            {
                // 执行错误
                var msg = pythonScript.PythonEngine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            finally
            {
                // This runs in finally so the idle clock is reset even when execution throws; the
                // sweep in Scan reads these times.
                if (!this.EngineLastExecuteTime.ContainsKey(key))
                {
                    this.EngineLastExecuteTime.TryAdd(key, DateTime.Now);
                }
                else
                {
                    this.EngineLastExecuteTime[key] = DateTime.Now;
                }
            }
            
        }

        /// <summary>
        /// 执行表达式代码
        /// </summary>
        /// <typeparam name="TR"></typeparam>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <param name="project"></param>
        /// <returns></returns>
        public TR Execute<TR>(string expression,IProject project)
        {
            // Uses the same keying rule as the non-generic Execute, so both overloads share the
            // cached engine for a given key.
            var key = expression.Contains("EventSender") ? Thread.CurrentThread.ManagedThreadId.ToString() : expression;
            if (!Engines.ContainsKey(key))
            {
                Logger.Trace("script manager 增加脚本引擎,线程号：" + key);
                var engine = _project.CreateEngine("Ps_" + Guid.NewGuid().ToString().Replace("-", ""), null, "Python") as PythonScript;
                Engines.TryAdd(key, engine);
            }

            var pythonScript = Engines[key];
            try
            {
                // As in the non-generic Execute, execution on one engine is serialized here.
                lock (pythonScript)
                {
                    var scope = pythonScript.CreateScope(pythonScript.MapObject);
                    // Returning inside the lock releases it before finally updates the timestamp.
                    // The conversion to TR happens in PythonScript.Execute<TR>.
                    return pythonScript.Execute<TR>(expression, scope);
                }
            }
            catch (SyntaxErrorException e)
            {
                // 解析表达式错误
                var msg = pythonScript.PythonEngine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            catch (Exception e)
            {
                // 执行错误
                var msg = pythonScript.PythonEngine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            finally
            {
                if (!this.EngineLastExecuteTime.ContainsKey(key))
                {
                    this.EngineLastExecuteTime.TryAdd(key, DateTime.Now);
                }
                else
                {
                    this.EngineLastExecuteTime[key] = DateTime.Now;
                }
            }
            
        }
    }
}
