/*
 * Collects static helpers for RDDC: setting a project's state and mirroring it into a work-state
 * tag, starting or stopping all plug-ins, JSON transfer wrappers, waiting on and inspecting
 * response tasks, tag lookup, string splitting, and building or testing header dictionaries.
 * OperateProject ties state and plug-ins together. It marks the project OPERATING, switches the
 * plug-ins, and sets the target state in a finally block even when the switch throws. The header
 * helpers use the key names from NameHelper, the same keys that AsyncCommand writes into its
 * request headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.EventBus;
using System.Diagnostics;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using System.Reflection;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.RDDC.Engine.Handle;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Common.Event;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public static class EngineHelper
    {
        /// <summary>
        /// Evaluated once when the type is initialised; a process name containing "Run"
        /// (case-sensitive) counts as not debug.
        /// </summary>
        public static readonly bool IsDebugEnvironment = !System.Diagnostics.Process.GetCurrentProcess().ProcessName.Contains("Run");
        
        /// <summary>
        /// State is written through reflection, so a project type with any public State property
        /// works. The tag's Value is unboxed as a byte for the comparison. The StatusChanged event
        /// fires only when a tag exists and its value differs, and it fires before the tag and
        /// property are updated. Any exception is logged as a warning and stops the remaining
        /// steps.
        /// </summary>
        public static void SetProjectState(this IProject project, ProjectState state, ITag workStateTag)
        {
            try
            {                
                var pi = project.GetType().GetProperty("State");
                if (workStateTag != null)
                {                    
                    if ((int)state != (byte)workStateTag.Value)
                    {                        
                        ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(
                                            new ZALVIRIO.SCADA.EventBus.EventInfo() { ModuleName = "RDDC", EventName = "StatusChanged" },
                                            new EventArg() { FullName = state.ToString() });
                    }
                }
                
                if (workStateTag != null)
                {
                    workStateTag.SetSystemTagValue((int)state);
                }
                pi.SetValue(project, state, null);
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message.ToString());
            }
        }

        public static string TransferSerial(object obj)
        {
            return obj.TransferObjectJsonSerialize(true);
        }

        /// <summary>
        /// Returns data unchanged when either argument is null or the type name cannot be resolved,
        /// since GetType is called with throwOnError false.
        /// </summary>
        public static object TransferDeserialize(object data, string classType)
        {
            if (classType == null || data == null)
            {
                return data;
            }
            var type = Type.GetType(classType, false);
            if (type == null)
            {
                return data;
            }

            return TransferDeserialize(data, type);
        }

        /// <summary>
        /// Works on data.ToString(), so the data is expected to already hold JSON text.
        /// </summary>
        public static object TransferDeserialize(object data, Type classType)
        {
            return data.ToString().TransferObjectJsonDeserialize(classType);
        }

        /// <summary>
        /// Overwrites the matching properties of baseObj in place from the JSON text rather than
        /// creating a new object.
        /// </summary>
        public static void TransferPopulate(object data, object baseObj)
        {
            Newtonsoft.Json.JsonConvert.PopulateObject(data?.ToString(), baseObj);
        }

        /// <summary>
        /// A request that AsyncCommand ended by timeout or by a later cancel still runs to
        /// completion but carries another state, so it yields false here.
        /// </summary>
        public static bool IsNormalCommunication(this Task<ResponseContent> task)
        {
            return task.Status == TaskStatus.RanToCompletion &&
                task.Result?.ResponseState == ResponseState.NormalAck;
        }

        /// <summary>
        /// Blocks for at most 35 seconds and always returns the same task, so callers must check
        /// its status. Inner exceptions of a faulted task are logged and handled, while a canceled
        /// or still-running task just comes back as it is.
        /// </summary>
        public static Task<TResult> WaitResult<TResult>(this Task<TResult> source)
        {
            try
            {
                source.Wait(TimeSpan.FromSeconds(35));
                return source;
            }
            catch (AggregateException aex)
            {
                if (source.IsFaulted)
                {
                    aex.Handle(iex =>
                    {
                        LoggerHelper.Info(iex.ToString());
                        return true;
                    });
                }
            }
            catch(Exception e)
            {
                LoggerHelper.Info(e.ToString());
            }
            return source;
        }

        /// <summary>
        /// The faulted and canceled branches call monitor directly; only the final status branch
        /// tolerates a null monitor. A canceled task is recorded only when a record text is given.
        /// </summary>
        public static void CatchTaskExceptionOrCanceled<T>(this Task<T> task, IMonitor monitor, string record = null)
        {
            if (task.Status == TaskStatus.Faulted)
            {
                var e = task.Exception.Flatten();
                monitor.Record(e.ToString());
            }
            else if (task.Status == TaskStatus.Canceled)
            {
                if (record != null)
                {
                    monitor.Record(record);
                }                
            }
            else
            {                
                monitor?.Record($"status {task.Status.ToString()}");
            }
        }

        /// <summary>
        /// targetState is applied in the finally block, so the project leaves OPERATING whether or
        /// not switching the plug-ins succeeded.
        /// </summary>
        public static void OperateProject(this IProject project, SwitchProject operateProject, ProjectState targetState, ITag workStateTag)
        {
            try
            {
                SetProjectState(project, ProjectState.OPERATING, workStateTag);
                SwitchProjectState(project, operateProject);

            }
            catch (Exception ex)
            {
                LoggerHelper.Warn(ex.ToString());
            }
            finally
            {
                SetProjectState(project, targetState, workStateTag);
            }
        }

        /// <summary>
        /// A missing or non-bool RunOnce property counts as false; plug-ins where it is true are
        /// skipped on both start and stop.
        /// </summary>
        private static bool RunOnce(IBaseObject baseObject)
        {
            var willStart = baseObject.GetPropertyValue("RunOnce");
            if(willStart is bool)
            {
                return (bool)willStart;
            }
            return false;            
        }

        /// <summary>
        /// Start walks the plug-ins in list order and stop walks them in reverse. Each prefers a
        /// public parameterless instance method named RddcStart or RddcStop (name matched
        /// case-insensitively) over Start or Stop. One plug-in's exception is logged and the loop
        /// continues; after a stop, the dispatcher manager is stopped last.
        /// </summary>
        private static void SwitchProjectState(IProject project, SwitchProject operateProject)
        {
            if (operateProject == SwitchProject.Start)
            {
                foreach (var plugin in project.PlugIns)
                {
                    if(!RunOnce(plugin))
                    {
                        try
                        {
                            var rddcStartInfo = plugin.GetType().GetMethod("RddcStart", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.Any, new Type[] { }, null);
                            if (rddcStartInfo != null)
                            {
                                rddcStartInfo.Invoke(plugin, null);
                            }
                            else
                            {
                                plugin.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerHelper.Warn(ex.ToString());
                        }
                    }
                }
            }
            else
            {
                for (var i = project.PlugIns.Count - 1; i >= 0; i--)
                {
                    var plugIn = project.PlugIns[i];
                    if (!RunOnce(plugIn))
                    {
                        try
                        {
                            var rddcStopInfo = plugIn.GetType().GetMethod("RddcStop", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public, null, CallingConventions.Any, new Type[] { }, null);
                            if (rddcStopInfo != null)
                            {
                                rddcStopInfo.Invoke(plugIn, null);
                            }
                            else
                            {
                                plugIn.Stop();
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerHelper.Warn(ex.ToString());
                        }
                    }
                }
                project.DispatcherManager.Stop();
            }
        }

        /// <summary>
        /// Splits at the first space only: "a b c" gives ("a", "b c"), "abc" gives ("abc", null),
        /// and " x" gives ("", "x").
        /// </summary>
        public static Tuple<string, string> Split2(string content)
        {
            string first = null, second = null;
            var firstIndex = content.IndexOf(' ');
            if (firstIndex < 0)
            {
                first = content;
            }
            else
            {
                first = content.Substring(0, firstIndex);
                second = content.Substring(firstIndex + 1);
            }
            return new Tuple<string, string>(first, second);
        }

        /// <summary>
        /// Joins with single spaces, so Split2 of Join("a", "b") returns ("a", "b").
        /// </summary>
        public static string Join(params string[] args)
        {
            return string.Join(" ", args);
        }

        /// <summary>
        /// Returns null for a null or empty path, a path missing from the project's objects, or an
        /// object that is not an ITag.
        /// </summary>
        public static ITag GetTag(string tagPath)
        {
            if(string.IsNullOrEmpty(tagPath))
            {
                return null;
            }
            ZALVIRIO.SCADA.Common.Object.IBaseObject tag;
            ServerHostManager.GetServerHost().Project.Objects.TryGetValue(tagPath, out tag);            
            return tag as ITag;
        }

        /// <summary>
        /// Returns the text before the first dot: "A.B.C" gives "A"; null or a path with no dot is
        /// returned as is.
        /// </summary>
        public static string SplitFirst(this string path)
        {
            if (path == null)
            {
                return path;
            }
            var first = path.IndexOf('.');
            if (first < 0)
            {
                return path;
            }
            return path.Substring(0, first);
        }

        /// <summary>
        /// Keeps every key and holder object and only resets each holder's Value to default, so
        /// references held elsewhere still see the cleared value.
        /// </summary>
        public static void ClearValue<TKey,TValue>(this Dictionary<TKey, ValueHolder<TValue>> dic)
        {
            if (dic == null)
            {
                return;
            }
            foreach (var item in dic)
            {                
                item.Value.Value = default(TValue);                
            }
        }

        public static Dictionary<string , string> CreateBaseHeaders(string value)
        {
            return new Dictionary<string, string>() { { NameHelper.Base, value } };
        }

        public static Dictionary<string, string> CreatePrimaryServiceHeaders(string value)
        {
            return new Dictionary<string, string>() { { NameHelper.PrimaryService, value } };
        }

        public static Dictionary<string, string> CreateHandlerHeaders(string handler,string command)
        {
            return new Dictionary<string, string>() { { NameHelper.Handler, handler },
            {NameHelper.Command,command } };
        }

        /// <summary>
        /// Both equality checks return false for a null dictionary or a missing key.
        /// </summary>
        public static bool IsBaseHeadersEqual(this Dictionary<string, string> headers, string targetValue)
        {
            if (headers == null)
            {
                return false;
            }
            return headers.TryGetValue(NameHelper.Base, out string value) && value == targetValue;
        }
        public static bool IsPrimaryServiceHeadersEqual(this Dictionary<string, string> headers, string targetValue)
        {
            if (headers == null)
            {
                return false;
            }
            return headers.TryGetValue(NameHelper.PrimaryService, out string value) && value == targetValue;
        }

        /// <summary>
        /// Tests only that the Base key is present, whatever its value.
        /// </summary>
        public static bool IsBaseHeaders(this Dictionary<string, string> headers)
        {
            return headers.TryGetValue(NameHelper.Base, out string value);
        }

        public static bool IsBaseHandlerEqual(this Dictionary<string, string> headers,string targetHandler)
        {
            if(headers == null)
            {
                return false;
            }
            return headers.TryGetValue(NameHelper.Handler, out string value) && value == targetHandler;
        }

        /// <summary>
        /// Returns true whenever the Handler key exists, even if Command is missing, in which case
        /// command stays null.
        /// </summary>
        public static bool TryGetHanlerValue(this Dictionary<string, string> headers,out string handle, out string command)
        {
            handle = command = null;
            if (headers == null)
            {
                return false;
            }            
            if (headers.TryGetValue(NameHelper.Handler, out  handle))
            {
                headers.TryGetValue(NameHelper.Command,out command);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds "Key=Value;" pairs and skips Id: {Base=GrubTest, Id=...} gives "Base=GrubTest;".
        /// A null dictionary yields null.
        /// </summary>
        internal static string GetHeadersDisplay(this Dictionary<string, string> headers)
        {
            if (headers == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in headers)
            {
                if (item.Key == "Id")
                {
                    continue;
                }
                sb.AppendFormat("{0}={1};", item.Key, item.Value);
            }
            return sb.ToString();
        }
    }
}
