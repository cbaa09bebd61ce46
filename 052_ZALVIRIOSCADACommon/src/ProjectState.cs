/*
 * Project states that mix redundancy roles such as Primary and Standby with lifecycle and
 * connectivity states.
 */
namespace ZALVIRIO.SCADA.Common
{
    public enum ProjectState
    {
        Primary,
        Standby,
        Switching,
        Unknown
        ,Configure,
        Debug,
        Running,
        Online,
        Offline,
        Active,
        Unavailable,
        OPERATING
    }
}
