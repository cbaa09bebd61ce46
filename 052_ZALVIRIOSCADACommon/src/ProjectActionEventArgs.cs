using System;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 项目操作动作事件参数
    /// </summary>
    public class ProjectActionEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="action"></param>
        public ProjectActionEventArgs(string action)
        {
            // Action is read-only after construction; the text is stored as given, null included.
            Action = action;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// 动作描述
        /// </summary>
        public string Action { get; }

        #endregion Properties
    }
}
