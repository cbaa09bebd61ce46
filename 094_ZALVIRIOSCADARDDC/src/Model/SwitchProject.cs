/*
 * Two-valued direction for switching a project: start or stop.
 */
namespace ZALVIRIO.SCADA.RDDC.Model
{
    public enum SwitchProject
    {
        Start,
        Stop,
    }
}
