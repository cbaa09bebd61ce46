using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// 自定义log4jxml格式的调度器
    ///
    /// 该类用于实现自定义格式的功能
    /// </summary>

    public class CustomLog4JXmlEventLayoutRenderer : Log4JXmlEventLayoutRenderer
    {
        /// <summary>
        /// 自定义Log4JXML中内容输出
        ///
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="logEvent"></param>
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // 先添加默认的debug的message的XML
            base.Append(builder, logEvent);
        }
    }
}
