/*
 * Registers an NLog viewer target under the name "NLogViewer" whose Layout is always its own
 * CustomLog4JXmlEventLayout.
 */
using NLog;
using NLog.Layouts;
using NLog.Targets;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// 自定义LOG4EJ形式的东西
    /// </summary>
    [Target("NLogViewer")]
    public class CustomNLogViewerTarget : NLogViewerTarget
    {
        /// <summary>
        /// Created once per target in the constructor and returned by every read of Layout.
        /// </summary>
        private readonly CustomLog4JXmlEventLayout _layout;
        /// <summary>
        /// 初始化
        /// </summary>
        public CustomNLogViewerTarget()
        {
            _layout = new CustomLog4JXmlEventLayout();
        }

        /// <summary>
        /// 重写布局
        /// </summary>
        /// <value>The layout.</value>
        public override Layout Layout
        {
            get { return _layout; }
            // Assignments are discarded, so a layout set from configuration never replaces the
            // custom one.
            set { }
        }     
    }


}
