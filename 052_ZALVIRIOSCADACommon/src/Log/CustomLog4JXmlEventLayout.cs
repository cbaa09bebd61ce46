/*
 * Swaps the renderer of NLog's Log4J XML layout for CustomLog4JXmlEventLayoutRenderer when an
 * instance is built. It does this by setting the base type's public Renderer property through
 * reflection. If that property is absent or cannot be set, the base renderer stays in place.
 */
using NLog.Layouts;
using System;
using System.Reflection;
using NLog.LayoutRenderers;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// 自定义Log4jXML布局
    ///
    /// 该类有责任创建自定义渲染器，加入布局的属性集合中，并进行替换
    ///
    /// 因为是XML类型，必须设置XML中内部元素MessageEnable为true，且自定义渲染的元素名字要加入XML中的MessageElementName元素值下面是解决方案
    ///
    /// Log4jXMLEventLayout layout = new Log4JXmlEventLayout();
    ///
    /// layout.MessageElementName = "location";
    ///
    /// layout.MessageEnabled = true;
    ///
    /// </summary>
    [Layout("Log4JXmlEventLayout")]
    public class CustomLog4JXmlEventLayout : Log4JXmlEventLayout
    {
        public CustomLog4JXmlEventLayout() : base()
        {
            // Any exception from the reflection call is swallowed, so building the layout never
            // fails because of the swap.
            try
            {
                // 替换属性 Renderer
                PropertyInfo messageLayoutRenderer = typeof(Log4JXmlEventLayout).GetProperty("Renderer");

                // Renderer属性是NULL，反射失败
                if (null != messageLayoutRenderer)
                {
                    // The replacement renderer's Append only calls the base Append, so the output
                    // keeps the base Log4J XML format.
                    messageLayoutRenderer.SetValue(this, new CustomLog4JXmlEventLayoutRenderer(), null);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
