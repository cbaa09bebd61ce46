/*
 * Runs the event subsystem as a Runner: Load reads an EventGroup tree from a JSON file into
 * RootGroup, Start and Stop walk that tree to bind or clear the event items, and SaveAs writes the
 * tree back. IsRunning guards Start and Stop, so a repeated call returns false, and Status moves
 * through Starting or Stopping to Running or Stopped.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Event
{
    /// <summary>
    /// 事件服务
    /// </summary>
    public class EventServer : ZALVIRIO.SCADA.Common.Runner
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EventServer()
        {
            Name = nameof(EventServer);
        }

        #region 根节点名称
        /// <summary>
        /// 根节点名称
        /// </summary>
        public string RootName => EventGroup.EventResName;
        #endregion

        #region 根对象
        private EventGroup _rootGroup;
        /// <summary>
        /// 根对象
        /// </summary>
        public EventGroup RootGroup
        {
            // If no tree was loaded, or Load produced null, an empty root named Event is created
            // on first read.
            get => _rootGroup ?? (_rootGroup = new EventGroup() { Name = EventGroup.EventResName });
            set => _rootGroup = value;
        }
        #endregion

        #region 类型
        /// <summary>
        /// 类型
        /// </summary>
        public override string ClassType
        { get => typeof(EventServer).FullName + "," + typeof(EventServer).Assembly.ManifestModule.Name; set { } }

        #endregion

        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        public override bool Exit()
        {
            // Exit reports success whether or not anything was running.
            if (IsRunning)
                Stop();
            return true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override bool Init()
        {
            Status = ControllerStatus.Stopped;
            return true;
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public override bool Load(string fileName)
        {
            // A new command object is created on each Load, with this server as its parent.
            base.Command = new EventCommand(this);
            this.FileName = fileName;
            this.Repository = new JsonRepository(FileName);
            Repository.Load(typeof(EventGroup));
            // The as cast yields null when the repository model is not an EventGroup, and the
            // RootGroup getter then substitutes an empty root.
            RootGroup = Repository.Model as EventGroup;
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public override bool SaveAs(string fileName)
        {
            // Writes whatever root is current, which is the lazily created empty one if nothing
            // was loaded.
            return Save(fileName, RootGroup);
        }
        /// <summary>
        /// 启动
        /// </summary>
        /// <returns></returns>
        public override bool Start()
        {
            if (IsRunning)
                return false;
            IsRunning = true;
            Status = ControllerStatus.Starting;
            // Children of the root are started directly, groups before items; an exception from
            // any child leaves IsRunning true and Status at Starting.
            foreach (EventGroup item in RootGroup.Groups)
                item.Start();
            foreach (EventItem item in RootGroup.Items)
                item.Start();
            Status = ControllerStatus.Running;
            return true;
        }
        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        public override bool Stop()
        {
            if (!IsRunning)
                return false;
            IsRunning = false;
            Status = ControllerStatus.Stopping;
            // Stop follows the same order as Start, and for items it only clears their notice
            // callbacks.
            foreach (EventGroup item in RootGroup.Groups)
                item.Stop();
            foreach (EventItem item in RootGroup.Items)
                item.Stop();
            Status = ControllerStatus.Stopped;
            return true;
        }
    }
}
