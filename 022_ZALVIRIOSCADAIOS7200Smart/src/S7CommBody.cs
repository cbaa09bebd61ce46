/*
 * Turns an S7 message into bytes in the order header, parameter block, data block. The parameter
 * and data items are encoded before the header so their byte counts can be written into
 * ParameterLength and DataLength; encoding the header first would send old lengths.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7协议报文
    /// </summary>
    internal class S7CommBody
    {
        /// <summary>
        /// 获取或设置S7协议报文的头部
        /// </summary>
        public S7CommCmdHeader Header { get; set; }

        /// <summary>
        /// 获取或设置参数列
        /// </summary>
        public S7CommParameter Parameter { get; set; }


        public List<S7CommDataItem> DataItems { get; set; } = new List<S7CommDataItem>();


        /// <summary>
        /// 将S7协议报文对象编码成二进制数据
        /// </summary>
        public List<byte> Encoding()
        {
            var result = new List<byte>();
            var paraByte = Parameter.Encoding();
            Header.ParameterLength = paraByte.Count();
            var dataByte = new List<byte>();
            // With no data items, as on a read, DataLength becomes 0.
            DataItems.ForEach(t => dataByte.AddRange(t.Encoding()));
            Header.DataLength = dataByte.Count;
            result.AddRange(Header.Encoding());
            result.AddRange(paraByte);
            result.AddRange(dataByte);
            return result;
        }
    }
}
