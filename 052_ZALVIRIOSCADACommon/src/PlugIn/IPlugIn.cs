/*
 * Plug-in contract that combines base object, start/stop control and file persistence. It adds an
 * enable flag, a run mode, a module context, a file name, a command and a development helper.
 * RunMode here is the PlugIn enum (Single, Net), separate from ZALVIRIO.SCADA.Common.RunMode
 * (Runtime, Designer).
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    public enum RunMode
    {
        Single,
        Net
    }

    public interface IPlugIn : IBaseObject, IController, IPersistence
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        bool IsEnable { get; set; }

        RunMode RunMode { get; set; }

        [JsonIgnore] ModuleContext ModuleContext { get; set; }

        /// <summary>
        /// 组件的文件名称
        /// </summary>
        string FileName { get; set; }
        string FullFileName { get; }

        [JsonIgnore] IBaseCommand Command { get; set; }

        /// <summary>
        /// 组件开发类
        /// </summary>
        [JsonIgnore]IPlugInDev PlugInDev { get; set; }
    }
}
