/*
 * Switching mode, automatic or manual; Auto is the default zero value.
 */
namespace ZALVIRIO.SCADA.RDDC.Model
{
    public enum SwitchState
    {
        Auto,
        Manual
    }
}
