namespace ZALVIRIO.SCADA.Database
{
    /// <summary>
    /// A retention policy to create or lengthen: Duration is in days.
    /// </summary>
    public class RetentionPolicyConfig
    {
        public string Name { get; set; }

        public long Duration { get; set; }
    }
}
