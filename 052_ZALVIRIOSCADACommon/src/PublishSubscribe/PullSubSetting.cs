namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    /// <summary>
    /// register passive main topic
    /// when query publish mode is onchange,Each change in the value of the data or its statement will be pushed.
    /// </summary>
    public class PullSubSetting : SubSetting
    {
        /// <summary>
        /// Fixed discriminator read by SubSettingConvert. Writes are ignored, so populating from
        /// JSON cannot change it.
        /// </summary>
        public override string ClassType { get => "PullSubSetting"; set { } }
    }
}
