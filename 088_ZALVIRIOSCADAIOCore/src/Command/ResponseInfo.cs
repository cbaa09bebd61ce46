namespace ZALVIRIO.SCADA.IOCore.Command
{
    /// <summary>
    /// 构建设置校验规则相关信息类
    /// </summary>
    public class ResponseInfo
    {
        /// <summary>
        /// 差异性规则有：CompareType_Length; CompareType_KnownLength_EndFlag;CompareType_UnknownLength_EndFlag;CompareType_EndFlag;CompareType_UnknownLength_UnknownEndFlag;
        /// </summary>
        public ResponseType ResponseType { get; set; }
        /// <summary>
        /// 字节流结束标志数组
        /// </summary>
        public byte[] EndFlags { get; set; }
        /// <summary>
        ///  字节流的长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 通过字节流计算长度的算法
        /// </summary>
        public ComputeLength ComputeLengthFromData { get; set; }
        /// <summary>
        /// 通过字节流计算结束标志的算法
        /// </summary>
        public ComputeFlags ComputeFlagsFromData { get; set; }

        /// <summary>
        /// 计算标识
        /// </summary>
        /// <param name="data">需要校验的数据</param>
        /// <returns></returns>
        public delegate byte[] ComputeFlags(byte[] data);

        /// <summary>
        /// 计算长度
        /// </summary>
        /// <param name="data">需要计算的数据</param>
        /// <returns></returns>
        public delegate int ComputeLength(byte[] data);
    }
}
