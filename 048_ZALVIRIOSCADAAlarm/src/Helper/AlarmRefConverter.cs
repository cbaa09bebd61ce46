namespace ZALVIRIO.SCADA.Alarm.Helper
{
    /// <summary>
    /// Names, in a [Reference] attribute, the alarm limits whose text is either a number or the
    /// full path of a tag whose live value is the limit (a path starting with "IO" or "Tag").
    /// The rule items resolve that text themselves when they start.
    /// </summary>
    public class AlarmRefConverter
    {
    }
}
