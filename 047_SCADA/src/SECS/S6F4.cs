/*
 * Acknowledge reply carrying the single S6F2 code byte; the inherited default constructor marks it
 * as needing no reply.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 获取数据反馈整合成一个多数据集的状态流
    /// </summary>
    [Description("Discrete Variable Data Acknowledge (DVA)(H->E)")]
    public class S6F4 : S6F2
    {
        public S6F4() { }
        public S6F4(List<byte> bytes) : base(bytes) { }
    }
}
