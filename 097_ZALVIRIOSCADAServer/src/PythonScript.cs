/*
 * Wraps one IronPython engine together with named scopes and a table of host objects, so that
 * expressions can be run against them. Every constructor goes through InitEngine. It creates the
 * engine, appends the script DLL search paths, copies any supplied variables into both MapObject
 * and the runtime globals, and registers a default scope. Execute runs source text in a given
 * scope or in the default one, and turns parse or runtime failures into plain exceptions that
 * carry the engine's formatted message. Dispose removes the globals named in MapObject, empties
 * the scopes and drops the engine; after that, the engine-based members return null, do nothing or
 * throw.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Server
{
    /// <summary>
    /// Python脚本
    /// </summary>
    /// <seealso cref="ZALVIRIO.SCADA.Common.Script.IScriptScope{Microsoft.Scripting.Hosting.ScriptEngine,Microsoft.Scripting.Hosting.ScriptScope}" />
    [Serializable]
    public class PythonScript : BaseObject, IScriptScope<ScriptEngine, ScriptScope>
    {
        /// <summary>
        /// Key under which InitEngine registers the scope that the single-argument Execute
        /// overloads run in.
        /// </summary>
        public const string DefaultScopeName = "DefaultScope";

        /// <summary>
        /// Holds the host objects passed to InitEngine. Dispose uses its keys to remove the same
        /// names from the runtime globals, and ScriptManager builds each execution scope from it.
        /// </summary>
        private Dictionary<string, Object> _mapObject;

       /// <summary>
       /// Named scopes, created lazily by the Scopes getter; InitEngine adds the default scope only
       /// when that key is absent.
       /// </summary>
       private ConcurrentDictionary<string, ScriptScope> _scopes;

        /// <summary>
        /// 获取或设置Python脚本引擎
        /// </summary>
        /// <value> 实例 </value>
        public ScriptEngine PythonEngine
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取或设置键值对数据
        /// </summary>
        /// <value> 字典 </value>
        public Dictionary<string, Object> MapObject
        {
            // Setting null is allowed, because the next get creates a new empty dictionary.
            get => _mapObject ?? (_mapObject = new Dictionary<string, object>());
            set => _mapObject = value;
        }

        public ConcurrentDictionary<string, ScriptScope> Scopes
        {
            get => _scopes ?? (_scopes = new ConcurrentDictionary<string, ScriptScope>());
            set => _scopes = value;
        }

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public PythonScript()
            : this("MELLARIAPythonEngine")
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PythonScript(string engineName)
            : this(engineName, null)
        {

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public PythonScript(string engineName, IDictionary<string, object> variables)
        {
            InitEngine(engineName, variables);
        }

        #endregion 构造函数

        #region 方法

        /// <summary>
        /// 初始化脚本环境
        /// </summary>
        /// <param name="engineName"></param>
        /// <returns></returns>
        public ScriptEngine InitEngine(string engineName)
        {
            return this.InitEngine(engineName, null);
        }

        /// <summary>
        /// 初始化脚本环境
        /// </summary>
        /// <param name="engineName"></param>
        /// <returns></returns>
        public ScriptEngine InitEngine(string engineName, IDictionary<string, object> variables)
        {
            // A blank name returns null before anything is created, leaving PythonEngine null,
            // Name unchanged and no default scope.
            if(string.IsNullOrWhiteSpace(engineName))
            {
                return null;
            }

            Name = engineName;
            PythonEngine = Python.CreateEngine();
            // This must come after the engine is created, because AppentSearchPaths does nothing
            // while PythonEngine is null.
            AppentSearchPaths(PythonScriptHelper.GetScriptDllPath());
            if(variables != null)
            {
                foreach (var kvp in variables)
                {
                    // Dictionary.Add throws ArgumentException if MapObject already holds the key,
                    // for example when InitEngine runs twice with the same variables.
                    MapObject.Add(kvp.Key, kvp.Value);
                    // The name is also recorded in MapObject, so that Dispose can later remove
                    // these names from the runtime globals.
                    PythonEngine.Runtime.Globals.SetVariable(kvp.Key, kvp.Value);
                }
            }

            // The default scope is created only once; a later InitEngine call keeps the existing
            // entry.
            if (!this.Scopes.ContainsKey(DefaultScopeName))
            {
                // With variables the scope starts with the same values; without them it starts
                // empty.
                var scope = variables != null ? PythonEngine.CreateScope(variables) : PythonEngine.CreateScope();
                this.Scopes.TryAdd(DefaultScopeName, scope);
            }

            return PythonEngine;
        }

        /// <summary>
        /// 创建一个新的作用域
        /// </summary>
        /// <returns></returns>
        public ScriptScope CreateScope()
        {
            // Returns null instead of throwing when there is no engine, as after Dispose or after
            // a blank engine name.
            return this.PythonEngine?.CreateScope();
        }

        /// <summary>
        /// 创建一个新的作用域
        /// </summary>
        /// <returns></returns>
        public ScriptScope CreateScope(IDictionary<string, object> dictionary)
        {
            return this.PythonEngine?.CreateScope(dictionary);
        }

        /// <summary>
        /// 执行表达式代码
        /// </summary>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <returns></returns>
        public object Execute(string expression, ScriptScope scope)
        {
            try
            {
                // Both parse and runtime failures are turned below into a plain Exception whose
                // message is the engine's formatted text; the original exception object is not
                // attached.
                var scriptSource= PythonEngine.CreateScriptSourceFromString(expression);
                return scriptSource.Execute(scope);
            }
            catch (SyntaxErrorException e)
            {
                // 解析表达式错误
                var msg = scope.Engine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            catch (Exception e)
            {
                // 执行错误
                var msg = scope.Engine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// 执行表达式代码(带返回值)
        /// </summary>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <returns></returns>
        public TR Execute<TR>(string expression, ScriptScope scope)
        {
            try
            {
                var scriptSource = PythonEngine.CreateScriptSourceFromString(expression);
                // The result is converted to TR by the engine, and a failed conversion reaches the
                // general handler like any runtime error.
                return scriptSource.Execute<TR>(scope);
            }
            catch (SyntaxErrorException e)
            {
                // 解析表达式错误
                var msg = scope.Engine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
            catch (Exception e)
            {
                // 执行错误
                var msg = scope.Engine.GetService<ExceptionOperations>().FormatException(e);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// 执行表达式代码
        /// </summary>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <returns></returns>
        public object Execute(String expression)
        {
            // Looks up the default scope by key. Once Dispose has cleared Scopes, this indexer
            // throws KeyNotFoundException, which is not wrapped.
            return Execute(expression, this.Scopes[DefaultScopeName]);
        }

        /// <summary>
        /// 执行表达式代码(带返回值)
        /// </summary>
        /// <param name="expression">表达式代码，参见 Print("Hello World")</param>
        /// <returns></returns>
        public TR Execute<TR>(String expression)
        {
            return Execute<TR>(expression, this.Scopes[DefaultScopeName]);
        }

        /// <summary>
        /// 设置搜索路径
        /// </summary>
        /// <param name="dllPaths">引用文件路径集合</param>
        public void SetSearchPaths(List<string> dllPaths)
        {
            // Replaces the whole search path list, whereas AppentSearchPaths keeps the existing
            // entries.
            this.PythonEngine?.SetSearchPaths(dllPaths);
        }

        /// <summary>
        /// 增加搜索路径
        /// </summary>
        /// <param name="dllPaths">引用文件路径集合</param>
        public void AppentSearchPaths(List<string> dllPaths)
        {
            if(this.PythonEngine == null)
            {
                return;
            }
            // Existing paths come first, then the new ones: [a] plus [b, c] gives [a, b, c], and
            // duplicates are not removed.
            var oldPaths = this.PythonEngine.GetSearchPaths().ToList();
            oldPaths.AddRange(dllPaths);
            this.PythonEngine.SetSearchPaths(oldPaths);
        }

        /// <summary>
        /// gets the global scope
        /// </summary>
        /// <param name="path">script path</param>
        /// <returns>Microsoft.Scripting.Hosting.ScriptScope</returns>
        public ScriptScope GetScope(string path)
        {
            return PythonEngine?.GetScope(path);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Guarded so that a second Dispose skips this cleanup; MapObject itself is left
            // intact.
            if(this.PythonEngine != null)
            {
                foreach (var kvp in this.MapObject)
                {
                    // Removes from the runtime globals every name currently in MapObject.
                    this.PythonEngine.Runtime.Globals.RemoveVariable(kvp.Key);
                }
                this.Scopes.Clear();
                PythonEngine = null;
            }
        }

        public void SetVariable(string key, object value)
        {
            // Writes into the first scope enumerated. First throws InvalidOperationException when
            // Scopes is empty, as after Dispose.
            var scope = this.Scopes.First().Value;
            scope.SetVariable(key, value);
        }

        #endregion 方法
    }
}
