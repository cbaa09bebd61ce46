namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// 写入数据的格式
    /// </summary>
    public class WriteTopicValue
    {
        /// <summary>
        /// Names the target and an optional property to write, together with the value.
        /// </summary>
        public string Name { get; set; }

        public string Property { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// 方法名
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// msgId
        /// </summary>
        public string Id { get; set; }
    }
}
