using System;
using System.Security.Cryptography.X509Certificates;
using Opc.Ua;
using Opc.Ua.Client;
using Opc.Ua.Configuration;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.OPCUA
{
    /// <summary>
    /// OPCUA状态发生改变时触发的事件参数
    /// </summary>
    public class OpcUaStatusEventArgs : EventArgs
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool Error { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The time and text are only shown when there is no error; an error gives just the "[异常]"
        /// prefix.
        /// </summary>
        public override string ToString()
        {
            var head = !Error ? "[正常]" : "[异常]";
            return head + (!Error ? Time.ToString("  yyyy-MM-dd HH:mm:ss  ") + Text : "");
        }
    }

    /// <summary>
    /// opc节点属性
    /// </summary>
    public class OpcNodeAttribute
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 属性类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public StatusCode StatusCode { get; set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public object Value { get; set; }
    }
}
