namespace ZALVIRIO.SCADA.Tag
{

    /// <summary>
    /// 文本变量
    /// </summary>
    public class StringTag : Tag<string>
    {
        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(StringTag);
    }
}
