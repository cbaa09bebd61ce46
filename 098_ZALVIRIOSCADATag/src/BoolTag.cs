namespace ZALVIRIO.SCADA.Tag
{

    /// <summary>
    /// 数字变量
    /// </summary>
    public class BoolTag : Tag<bool>
    {
        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(BoolTag);
    }
}
