/*
 * Root contract of a loaded project. It combines a named object collection, JSON serialization,
 * start/stop control and load/save persistence. It exposes the runtime services a project hands
 * out: the dispatcher manager, message cache, publish/subscribe and RDDC notification managers,
 * event and script managers, commands and plug-ins. It also exposes its directory, owning server,
 * state and start time. IsLoading and the ProjectAction event let callers follow the project's
 * lifecycle.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.Common.RDDC;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Common.Interfaces;

namespace ZALVIRIO.SCADA.Common
{
    public interface IProject : IObjCollection, IBaseObject, IJsonSerialize, IController, IPersistence  /*新建项目 加载项目*/
    {
        string ProjectDir { get; }
        string ProjectFullPath { get; }
        IServer Server { get; }
        ProjectState State { get; }
        event EventHandler<ProjectActionEventArgs> ProjectAction;

        /*project是否正在加载中*/
        bool IsLoading { get; }

        DateTime StartTime { get; }
        DispatcherManager DispatcherManager { get; }
        /// <summary>
        /// Keyed by string in a ConcurrentDictionary, so individual lookups and updates may come
        /// from several threads. CacheObjects keeps a List per key, and a List carries no such
        /// per-operation guarantee.
        /// </summary>
        ConcurrentDictionary<string, IBaseObject> Objects { get; }
        ConcurrentDictionary<string, List<IBaseObject>> CacheObjects { get; }
        IReference References { get; set; }
        IMsgCache MsgCache { get; }
        IPubSubManager PubSubManager { get; }
        IRDDCNotifyManager RDDCNotifyManager { get; }
        EventManager EventManager { get; set; }
        Dictionary<string,IBaseCommand> Commands { get; }

        ObjectCollection<IProject, IPlugIn> PlugIns { get; set; }
        ProjectInfo ProjectInfo { get; set; }
        ScriptObject ScriptObject { get; set; }
        ScriptManager ScriptManager { get; set; }
        /// <summary>
        /// When engineType is omitted, the engine type passed is "Python".
        /// </summary>
        IScript CreateEngine(string engineName, IDictionary<string, object> variables, string engineType = "Python");

        /// <summary>
        /// 通知事件管理器事件已经触发
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="eventArgs"></param>
        void FireEventChanged(IBaseObject baseObject, ITimeData eventArgs, string source, Type dataType = null, string fullName = null);
    }
}
