/*
 * Abstract base for runtime modules. Subclasses supply Init, Start, Stop, Exit, Load and SaveAs,
 * while this class holds the module's host context, command, device and repository references and
 * provides JSON load and save helpers. Runtime references such as ModuleContext, Command,
 * PlugInDev, Status and Repository carry JsonIgnore and are not written with the module. Load<T>
 * records the configuration path in FileName, and the parameterless Save later passes that path to
 * SaveAs. Load<T> therefore normally runs before Save is used.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Common.SystemConfiguration;
using System;
using System.IO;
using System.Runtime.InteropServices;


namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 基础运行时
    /// </summary>
    public abstract class Runner : BaseObject, IRunner
    {
        #region Properties
        /// <summary>
        /// 网络通信服务引用接口
        /// </summary>
        public virtual INetService NetService { get; set; }
        /// <summary>
        /// 插件是否启动
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 插件启动模式
        /// </summary>
        [JsonIgnore]
        public PlugIn.RunMode RunMode { get; set; }

        /// <summary>
        /// 插件运行类型的上下文
        /// </summary>
        [JsonIgnore]
        public ModuleContext ModuleContext { get; set; }


        /// <summary>
        /// 运行时对象所需配置文件的相对路径（可以是相对路径，也可以是绝对路径）
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 配置文件的绝定路径
        /// </summary>
        [JsonIgnore]
        public string FullFileName
        {
            get
            {
                // A relative FileName resolves under ModuleContext.HostDir; with no context or a
                // rooted path, FileName is returned unchanged and unconverted. On Linux,
                // backslashes become slashes after combining: HostDir "/opt/run" with FileName
                // "cfg\io.json" gives "/opt/run/cfg/io.json".
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return this.ModuleContext == null || Path.IsPathRooted(FileName)
                        ? FileName
                        : System.IO.Path.Combine(this.ModuleContext.HostDir, FileName).Replace(@"\", @"/");
                }
                else
                {
                   return this.ModuleContext == null || Path.IsPathRooted(FileName) ? FileName : System.IO.Path.Combine(this.ModuleContext.HostDir, FileName);
                }
            }
        }

        /// <summary>
        /// 命令对象
        /// </summary>
        [JsonIgnore]
        public virtual IBaseCommand Command { get; set; }

        /// <summary>
        /// 获取或设置设备驱动
        /// </summary>
        [JsonIgnore]
        public IPlugInDev PlugInDev { set; get; }

        /// <summary>
        ///  运行状态
        /// </summary>
        [JsonIgnore]
        public bool IsRunning { get; protected set; }

        /// <summary>运行状态</summary>
        [JsonIgnore]
        public ControllerStatus Status { get; set; }  

        /// <summary>
        /// 数据仓库
        /// </summary>
        [JsonIgnore]
        public IRepository Repository { get; set; }

        #endregion Properties

        #region Override Properties

        /// <summary>
        /// 类型名称
        /// </summary>
        public abstract override string ClassType { get; set; }

        /// <summary>
        /// 获取对象的分配路径
        /// </summary>
        [JsonIgnore]
        public override string FullName
        {
            get
            {
                // A runner is addressed by its Name alone, with no parent path prefix.
                return Name;
            }
        }

        
        #endregion Override Properties

        #region Implement Method

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public abstract bool Init();

        /// <summary>
        /// 启动
        /// </summary>
        /// <returns></returns>
        public abstract bool Start();

        /// <summary>
        /// 暂停
        /// </summary>
        /// <returns></returns>
        public abstract bool Stop();

        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public abstract bool Exit();
        #endregion Implement Method


        #region Override IPersistence Method

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public abstract bool Load(string fileName);

        /// <summary>
        /// 导入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Load<T>(string fileName, out T model) where T : BaseObject, new()
        {
            // On Linux the stored path is normalized to forward slashes; elsewhere it is kept as
            // given. The parameterless Save later writes to this stored path.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                this.FileName = fileName.Replace(@"\", @"/");
            }
            else
            {
                this.FileName = fileName;
            }
          
            // Each call replaces Repository with a new repository bound to this path.
            Repository = new JsonRepository(FileName);
            Repository.Load(typeof(T));
            // A loaded model that is not a T is replaced by new T(), so the method still returns
            // true, with an empty model.
            model = Repository.Model as T ?? new T();
            if (model == null) return false;
            // Links the loaded model back to this runner as its parent.
            model.Parent = this;
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public virtual bool Save()
        {
            // Saves to the path recorded by the last Load<T>, or to whatever FileName was later
            // set to. The subclass's SaveAs decides the format and content.
            return SaveAs(FileName);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Save<T>(string fileName, T model) where T : BaseObject, new()
        {
            // Backslashes become slashes on every platform here, unlike in Load<T>. The normalized
            // path is not stored in FileName.
            fileName = fileName.Replace("\\", "/");
            if (model == null) return false;
            Repository = new JsonRepository(fileName)
            {
                Model = model,
            };
            // Exceptions from Repository.Save are not caught and reach the caller, so true only
            // means that Save returned normally.
            Repository.Save();
            return true;
        }

        /// <summary>
        ///另存为
        /// </summary>
        /// <returns></returns>
        public abstract bool SaveAs(string fileName);

        #endregion Impletement IPersistence Method
    }
}
