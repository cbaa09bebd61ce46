/*
 * Loads a project from a ".sproj" JSON file, builds its plug-ins, and runs their lifecycle. Load
 * reads the file into ProjectInfo. LoadPlugIns then creates each module in RunIndex order, loads
 * each plug-in's own file on a background task, and moves the objects collected in
 * BaseObject.ObjectInstances into Objects, where MsgCache listens to them. Init initializes the
 * plug-ins and registers the Started and Stopped events. Start brings up pub/sub, scripts, message
 * listening and events, then starts enabled plug-ins in list order; Stop stops them in reverse and
 * shuts the same services down. Two gate events let Stop wait, for a bounded time, for an
 * in-progress Start.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Scripting.Hosting;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.EventBus;

namespace ZALVIRIO.SCADA.Server
{
    public class Project : BaseObjCollection<IPlugIn>, IProject
    {
        /// <summary>
        /// Every registered object, keyed by FullName. Filled by AddObject and read by Commands and
        /// CreateEngine.
        /// </summary>
        private ConcurrentDictionary<string, IBaseObject> _scriptObjects;

        private ConcurrentDictionary<string, List<IBaseObject>> _cacheObjects;

        private ObjectCollection<IProject, IPlugIn> _plugIns;

        public string ProjectDir { get; internal set; }

        public string ProjectFullPath { get; internal set; }


        private ProjectInfo _projectInfo;

        private ConcurrentDictionary<string, ScriptEngine> _scriptEngines;
        private DispatcherManager _dispatcherManager;
        /// <summary>
        /// 22,000 ms, so 22 seconds. This is the bound on both waits in Stop.
        /// </summary>
        private const int StopWaitTime = 22 * 1000;

        public event EventHandler<ProjectActionEventArgs> ProjectAction;



        /// <summary>
        /// Yields null when the parent is an IServer that is not a ServerHost.
        /// </summary>
        public IServer Server => Parent as ServerHost;

        public ProjectState State { get; private set; }

        public DateTime StartTime { get; private set; }

        public DispatcherManager DispatcherManager => _dispatcherManager ?? (_dispatcherManager = new DispatcherManager());

        public ConcurrentDictionary<string, IBaseObject> Objects => _scriptObjects ?? (_scriptObjects = new ConcurrentDictionary<string, IBaseObject>());
        public ConcurrentDictionary<string, List<IBaseObject>> CacheObjects => _cacheObjects ?? (_cacheObjects = new ConcurrentDictionary<string, List<IBaseObject>>());

        /// <summary>
        /// Builds a new dictionary on every access by filtering Objects for command objects, so
        /// callers get a snapshot rather than a live view.
        /// </summary>
        public Dictionary<string, IBaseCommand> Commands => Objects.Where(m => m.Value is IBaseCommand).ToDictionary(m => m.Key, m => m.Value as IBaseCommand);

        public ObjectCollection<IProject, IPlugIn> PlugIns
        {
            // Created lazily with this project as parent. The setter re-parents an assigned
            // collection so its items resolve back to this project.
            get => _plugIns ?? (_plugIns = new ObjectCollection<IProject, IPlugIn>(this));
            set
            {
                _plugIns = value;
                _plugIns?.SetParent(this);
            }
        }


        public bool IsRunning { get; private set; }
        public ControllerStatus Status { get; private set; }

        [JsonIgnore]
        public IRepository Repository { get; set; }

        public ProjectInfo ProjectInfo

        {
            get => _projectInfo;
            // Assigning null also clears Name and Description.
            set
            {
                _projectInfo = value;
                Name = _projectInfo?.Name;
                Description = _projectInfo?.Description;
            }
        }

        public ScriptObject ScriptObject { get; set; }



        private ConcurrentDictionary<string, ScriptEngine> ScriptEngines => _scriptEngines ?? (_scriptEngines = new ConcurrentDictionary<string, ScriptEngine>());

        public IReference References { get; set; }

        public IMsgCache MsgCache { get; set; }

        public IPubSubManager PubSubManager { get; set; }

        public IRDDCNotifyManager RDDCNotifyManager { get; set; }

      

        /// <summary>
        /// Reset when Start begins and set in Start's finally. Stop waits on it before tearing down
        /// services. It starts signaled so Stop never blocks when Start was not called.
        /// </summary>
        private ManualResetEventSlim _manualResetEventSlim;

        public EventManager EventManager { get; set; }

        public bool IsLoading { get; private set; }

        public Common.Script.ScriptManager ScriptManager { get; set; }

        #region construct

        public Project(IServer server)
        {
            MsgCache = new MsgCache(this);
            MsgCache.Reset();
            PubSubManager = new PubSubManager(this);
            EventManager = new EventManager();
            Status = ControllerStatus.Stopped;

            _manualResetEventSlim = new ManualResetEventSlim(true);
            Parent = server;
            State = ProjectState.Configure;
            // CreateEngine exposes this object to scripts under its Name.
            ScriptObject = new ScriptObject(this, "mellaria");
            ScriptManager = new Common.Script.ScriptManager();

            RDDCNotifyManager = new RDDCNotifyManager(this);
        }

        public bool Init()
        {
            // A plug-in whose Init throws is disabled so Start skips it. The returned value is
            // from the last plug-in whose Init completed; a throwing plug-in leaves the previous
            // value in place.
            Status = ControllerStatus.Initing;
            var result = true;
            foreach (var plugIn in PlugIns)
            {
                try
                {
                    result = plugIn.Init();
                }
                catch (Exception e)
                {
                    plugIn.IsEnable = false;
                    Logger.ErrorException(e);
                }
            }

            // Registering both events here lets Start and Stop trigger them later by module and
            // event name.
            var regStarted = new EventInfo()
            {
                ModuleName = "Project",
                DisplayModuleName = "工程",
                EventName = "Started",
            };
            var regStopped = new EventInfo()
            {
                ModuleName = "Project",
                DisplayModuleName = "工程",
                EventName = "Stopped",
            };
            EventManager.EventServer.Register(regStarted);
            EventManager.EventServer.Register(regStopped);
            return result;
        }

        /// <summary>
        /// Any RunOnce value that is not a bool, including a missing or null property, counts as
        /// false.
        /// </summary>
        private bool RunOnce(IBaseObject baseObject)
        {
            var runOnce = baseObject.GetPropertyValue("RunOnce");
            if (runOnce is bool once)
            {
                return once;
            }

            return false;
        }

        public bool Start()
        {
            // Refuses in Designer mode and when already running, returning false without side
            // effects.
            if (Server.RunMode == Common.RunMode.Designer || IsRunning)
            {
                return false;
            }

            // Reads the state from ProjectInfo, so Load must have set it beforehand.
            State = ProjectInfo.ProjectState;

            PubSubManager.Start();

            // Each Start attaches a fresh manager bound to this project before the script manager
            // starts.
            ScriptManager.Manager = new ScriptManager(this);
            ScriptManager.Start();
            MsgCache.EnableListen();

            EventManager?.Start();
            // Closing this gate makes a concurrent Stop wait until Start's finally runs.
            _manualResetEventSlim.Reset();
            Status = ControllerStatus.Starting;
            StartTime = DateTime.Now;

            ProjectAction?.Invoke(this, new ProjectActionEventArgs("before-start"));
            try
            {
                foreach (var plugIn in PlugIns)
                {
                    if (plugIn.IsEnable)
                    {
                        // Outside Debug state every enabled plug-in starts. In Debug state only
                        // plug-ins with RunOnce true, or whose type is named DataServer, start.
                        if (State != ProjectState.Debug || RunOnce(plugIn) || plugIn.GetType().Name == "DataServer")
                        {
                            // The gate is closed around each plug-in start, so Stop's wait holds
                            // off until the current plug-in's Start returns. If Start throws, the
                            // finally block reopens the gate.
                            _pluginAtomicOperEvent.Reset();
                            plugIn.Start();
                            _pluginAtomicOperEvent.Set();
                            // A Stop issued during startup sets Stopping. Checking after each
                            // plug-in aborts the remaining starts; IsRunning stays false and the
                            // method returns false.
                            if (Status == ControllerStatus.Stopping)
                            {
                                return false;
                            }
                        }
                    }
                }

                EventManager.EventServer.Trigger(new EventInfo()
                {
                    ModuleName = "Project",
                    EventName = "Started",
                }, new EventData()); 
                IsRunning = true;
                Status = ControllerStatus.Running;
                return true;
            }
            catch (Exception e)
            {
                // A failure after Stop has begun is returned quietly. Any other failure is
                // reported to the server.
                if (Status == ControllerStatus.Stopping)
                {
                    return false;
                }
                (Parent as IServer)?.NotifyError(e, false);
                return false;
            }
            finally
            {
                // "started" is raised even when startup failed or was aborted.
                ProjectAction?.Invoke(this, new ProjectActionEventArgs("started"));
                _pluginAtomicOperEvent.Set();
                _manualResetEventSlim.Set();
            }
        }

        private ManualResetEventSlim _pluginAtomicOperEvent = new ManualResetEventSlim(true);

        /// <summary>
        /// Only Designer mode refuses. Stop runs even when the project is not running, and setting
        /// Stopping first lets a running Start loop notice it.
        /// </summary>
        public bool Stop()
        {
            if (Server.RunMode == Common.RunMode.Designer)
            {
                return false;
            }
            Status = ControllerStatus.Stopping;
            EventManager.EventServer.Trigger(new EventInfo()
            {
                ModuleName = "Project",
                EventName = "Stopped",
            }, new EventData());
            // Returns after the in-progress plug-in start finishes or after 22 seconds, whichever
            // comes first. Teardown continues either way.
            _pluginAtomicOperEvent.Wait(StopWaitTime);
            ProjectAction?.Invoke(this, new ProjectActionEventArgs("before-stop"));
            try
            {
                // Iterates in reverse list order, the opposite of start order. One plug-in's
                // exception is logged and the remaining plug-ins still stop.
                for (var i = PlugIns.Count - 1; i >= 0; i--)
                {
                    var plugIn = PlugIns[i];
                    try
                    {
                        plugIn.Stop();
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                    }
                }
                // Accessing DispatcherManager creates one if none exists yet.
                DispatcherManager.Stop();
                IsRunning = false;
                return true;
            }
            catch (Exception e)
            {
                IsRunning = false;
                (Parent as IServer)?.NotifyError(e, false);
                return false;
            }
            finally
            {
                // "stopped" is always raised. Status goes back to Stopped even when Stop failed.
                ProjectAction?.Invoke(this, new ProjectActionEventArgs("stopped"));
                Status = ControllerStatus.Stopped;
                // Waits, bounded by 22 seconds, for Start's finally before shutting down the
                // services Start brought up.
                _manualResetEventSlim.Wait(StopWaitTime);
                MsgCache.UnEnableListen();
                PubSubManager.Stop();
                EventManager?.Stop();
                ScriptManager.Stop();
            }
        }

      

        public bool Load(string fileName)
        {
            // The paths are computed before validation, so ProjectDir is set even when loading
            // fails. The extension comparison is case-sensitive.
            ProjectFullPath = Path.GetFullPath(fileName);
            ProjectDir = Path.GetDirectoryName(ProjectFullPath);
            if (!File.Exists(ProjectFullPath) || Path.GetExtension(fileName) != ".sproj")
            {
                Server?.NotifyError(new Exception($"\"{ProjectFullPath}\" 工程文件不存在"), true);
                return false;
            }
            Repository = new JsonRepository(ProjectFullPath);
            // A file that does not deserialize to a ProjectInfo leaves ProjectInfo null, which
            // fails the load below.
            Repository.Load(typeof(ProjectInfo));
            ProjectInfo = CheckDirectorySeparatorChar(Repository.Model as ProjectInfo);
            if (ProjectInfo == null)
            {
                Server?.NotifyError(new Exception($"\"{ProjectFullPath}\" 工程加载失败"), true);
                return false;
            }
            LoadPlugIns();
            Logger.Info($"加载 \"{ProjectFullPath}\" 成功");
            return true;
        }

        private ProjectInfo CheckDirectorySeparatorChar(ProjectInfo projectInfo)
        {
            return projectInfo;
        }




        /// <summary>
        /// Reads only the project description and loads no plug-ins. It still replaces Repository
        /// and ProjectFullPath, and returns null for a missing file or a wrong extension.
        /// </summary>
        public ProjectInfo LoadProjectInfo(string fileName)
        {
            ProjectFullPath = Path.GetFullPath(fileName);
            if (!File.Exists(ProjectFullPath) || Path.GetExtension(fileName) != ".sproj")
            {
                return null;
            }
            Repository = new JsonRepository(ProjectFullPath);
            Repository.Load(typeof(ProjectInfo));
            return Repository.Model as ProjectInfo;
        }


        internal void LoadPlugIns()
        {
            var needSave = false;
            var tasks = new List<Task>();
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                IsLoading = true;

                // The server host is queued alongside the objects the plug-ins create, so
                // AddObject registers it too.
                BaseObject.ObjectInstances.Add(ServerHostManager.GetServerHost());

                // OrderBy is stable, so modules with equal RunIndex keep their file order. This is
                // the order Start later uses.
                foreach (var plugInConfig in ProjectInfo.Modules.OrderBy(m => m.RunIndex))
                {
                    needSave |= CheckModuleName(plugInConfig);

                    var plugIn = CreatePlugIn(plugInConfig);
                    if (plugIn == null)
                    {
                        Logger.Error($"加载\"{plugInConfig.Name}\"插件错误");
                        continue;
                    }
                    // Each task gets its own plug-in and config, because foreach variables are per
                    // iteration. Plug-ins are added to the list synchronously while their files
                    // load concurrently.
                    tasks.Add(Task.Factory.StartNew(() => plugIn.Load(Path.Combine(ProjectDir, plugInConfig.FileName))));
                    PlugIns.Add(plugIn);

                }
                // If any load throws, WaitAll raises an AggregateException. The outer catch logs
                // it, and AddObject and Save are skipped.
                Task.WaitAll(tasks.ToArray());

                AddObject();


                sw.Stop();
                Logger.Trace(sw.ElapsedMilliseconds.ToString());
                // The project is saved only when a legacy module name was rewritten. A save
                // failure is only a warning.
                if (needSave)
                {
                    try
                    {
                        Save();
                    }
                    catch (Exception e)
                    {
                        Logger.WarnException(e);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.ErrorException(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Walks the shared static list by index and then clears it, including entries that were
        /// skipped.
        /// </summary>
        private void AddObject()
        {
            for (int i = 0; i < BaseObject.ObjectInstances.Count; i++)
            {
                var baseObject = BaseObject.ObjectInstances[i];
                if (baseObject == null)
                {
                    continue;
                }

                var result = false;
                if (baseObject != null)
                {
                    // An object without a path is logged as JSON and left unregistered.
                    if (string.IsNullOrEmpty(baseObject.FullName))
                    {
                        Logger.Error("对象路径为空:" + JsonConvert.SerializeObject(baseObject));
                        continue;
                    }

                    // TryAdd keeps the first object for each FullName, so a later duplicate is
                    // neither stored nor listened to.
                    result = Objects.TryAdd(baseObject.FullName, baseObject);
                }

                if (result)
                {
                    MsgCache.Listen(baseObject);
                }
            }

            BaseObject.ObjectInstances.Clear();
        }

        /// <summary>
        /// Rewrites legacy names: AlarmLink becomes AlarmServer and TagLink becomes TagServer.
        /// Either rewrite returns true so LoadPlugIns saves the project.
        /// </summary>
        private bool CheckModuleName(ModuleInfo plugInConfig)
        {
            var needSave = false;
            if (Equals(plugInConfig.Name, "AlarmLink"))
            {
                plugInConfig.Name = "AlarmServer";
                var srcPath = Path.Combine(ProjectDir, plugInConfig.FileName);
                // The alarm config moves to Modules/Alarm.scfg under ProjectDir, and the source
                // file is deleted after the copy. If the copy throws, for example because the
                // destination already exists, a warning is logged and the source stays.
                plugInConfig.FileName = Path.Combine("Modules", "Alarm.scfg");
                var destPath = Path.Combine(ProjectDir, plugInConfig.FileName);
                if (File.Exists(srcPath) && !Equals(srcPath, destPath))
                {
                    try
                    {
                        File.Copy(srcPath, destPath);
                        File.Delete(srcPath);
                    }
                    catch (Exception e)
                    {
                        Logger.WarnException(e);
                    }
                }

                needSave = true;
            }
            else if (Equals(plugInConfig.Name, "TagLink"))
            {
                plugInConfig.Name = "TagServer";
                needSave = true;
            }
            return needSave;
        }
        /// <summary>
        /// 根据配置信息创建插件对象
        /// </summary>
        private IPlugIn CreatePlugIn(ModuleInfo moduleInfo)
        {
            try
            {
                // A null instance is returned as is, and LoadPlugIns logs and skips it. Any
                // exception is logged and also yields null.
                var obj = CreateInstanceHelper.CreateInstance<IPlugIn>(moduleInfo.RunType);
                if (obj != null)
                {
                    obj.Name = moduleInfo.Name;
                    obj.IsEnable = moduleInfo.IsEnable;
                    obj.Description = moduleInfo.Description;
                    obj.RunMode = moduleInfo.RunMode;
                    // A context created from ContextType is used as created here; only the
                    // fallback context gets Host and HostDir.
                    obj.ModuleContext = CreateInstanceHelper.CreateInstance<ModuleContext>(moduleInfo.ContextType)
                    ?? new ModuleContext
                    {
                        Host = this,
                        HostDir = ProjectDir
                    };

                    // A file name the plug-in set for itself is kept. The configured name is used
                    // only when none is set.
                    if (obj.FileName == null)
                    {
                        obj.FileName = moduleInfo.FileName;
                    }
                }
                return obj;
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
                return null;
            }
        }

        public bool Save()
        {
            // Refuses paths without a ".sproj" extension. Plug-ins save first, so one that throws
            // stops the project file from being written.
            if (string.IsNullOrWhiteSpace(ProjectFullPath) || Path.GetExtension(ProjectFullPath) != ".sproj")
            {
                return false;
            }
            foreach (var plugIn in PlugIns)
            {
                plugIn.Save();
            }
            if (Repository == null)
            {
                Repository = new JsonRepository(ProjectFullPath);
            }
            Repository.Model = ProjectInfo;
            Repository.Save();
            Logger.Info($"保存 \"{ProjectFullPath}\" 成功");
            return true;
        }

        public bool SaveAs(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }
            // The project is always written to fileName. An existing Repository is kept for Save;
            // the new one is adopted only when no repository has been loaded yet.
            IRepository repository = new JsonRepository(fileName);
            if (Repository == null)
            {
                Repository = repository;
            }
            repository.Model = ProjectInfo;
            repository.Save();
            return true;
        }

        public bool Exit()
        {
            // Clears the registries and plug-ins without stopping them. Dispose runs Stop first.
            Objects.Clear();
            CacheObjects.Clear();
            PlugIns.Clear();
            try
            {
                ScriptEngines.Clear();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }

            Logger.Info($"退出 \"{ProjectFullPath}\" 成功");
            return true;
        }

        #endregion

        #region override

        public override List<string> GetKeys()
        {
            return PlugIns.Keys;
        }

        public override IPlugIn this[string name] => PlugIns[name];

        public override List<IPlugIn> GetValues()
        {
            return PlugIns.Values;
        }

        /// <summary>
        /// With a parent, uniqueness is delegated to it. Without one, a name is unique when the
        /// plug-in lookup yields null.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null)
            {
                return parent.IsUniqueName(name, null);
            }
            return PlugIns[name] == null;
        }

        /// <summary>
        /// Order: pub/sub is disposed first, then Stop, Exit, resource clearing, and base disposal.
        /// </summary>
        public override void Dispose()
        {
            PubSubManager.Dispose();
            Stop();
            Exit();
            UidResource.Clear();
            base.Dispose();
        }

        #endregion

        /// <summary>
        /// Only the exact string "Python" is supported; any other type throws
        /// NotSupportedException. A non-null variables dictionary is filled in place. Entries the
        /// caller already supplied win over the script object, commands and loglevel.
        /// </summary>
        public IScript CreateEngine(string engineName, IDictionary<string, object> variables, string engineType = "Python")
        {
            if (engineType == "Python")
            {
                if (variables == null)
                {
                    variables = new Dictionary<string, object>();
                }
                if (!variables.ContainsKey(ScriptObject.Name))
                {
                    variables.Add(ScriptObject.Name, ScriptObject);
                }

                foreach (var cmd in Commands)
                {
                    if (!variables.ContainsKey(cmd.Key))
                    {
                        variables.Add(cmd.Key, cmd.Value);
                    }
                }

                if (!variables.ContainsKey("loglevel"))
                {
                    variables.Add("loglevel", new loglevel());
                }

                return new PythonScript(engineName, variables);
            }

            throw new NotSupportedException($"not support {engineType} type");
        }


        /// <summary>
        /// Publishes nothing when eventArgs is null or no path can be found. An explicit fullName
        /// takes precedence, so baseObject may be null when it is given.
        /// </summary>
        public void FireEventChanged(IBaseObject baseObject, ITimeData eventArgs, string source, Type dataType = null, string fullName = null)
        {
            if (eventArgs == null)
            {
                return;
            }

            var path = fullName ?? baseObject?.FullName;

            if (path == null)
            {
                return;
            }

            var evtDataMsg = new TimeDataMsg()
            {
                FullName = path,
                MsgSource = source,
                TimeStamp = eventArgs.TimeStamp,
                TimeData = eventArgs,
                Object = baseObject,
                DataType = dataType
            };
            OnNotifyMessage(evtDataMsg);
        }
    }

    /// <summary>
    /// Unless the caller supplies its own, CreateEngine injects an instance into each Python engine
    /// under the key "loglevel", giving scripts these level names as strings.
    /// </summary>
    public class loglevel
    {
        public const string Debug = "Debug";

        public const string Info = "Info";

        public const string Trace = "Trace";

        public const string Warn = "Warn";

        public const string Error = "Error";
    }
}
