namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// A dispatched tag value that also carries where the tag sits: ParentPath + "." + Name is
    /// its full path (HDA's state records key on both).
    /// </summary>
    public class TagChangedDispatcherValue : DispatchValue
    {
        public string ParentPath { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Records one dispatched value (HDA's StateDataHandler.Record hands it the value).
    /// </summary>
    public delegate void StateRecordDelegate(DispatchValue dispatchValue);
}
