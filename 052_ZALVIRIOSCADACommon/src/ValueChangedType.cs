/*
 * Kinds of tag value change, such as a value change, a quality-only change, offline-to-online, or
 * a write, starting from ValueChanged at 0.
 */
namespace ZALVIRIO.SCADA.Common
{
    public enum ValueChangedType
    {
        ValueChanged,
        OnlyQualityChanged,
        UpdateValueChanged
        ,DriverValueChanged,
        OfflineToOnline,
        UpdateIOTagValue,
        UpdateTagValue,
        Write

    }
}
