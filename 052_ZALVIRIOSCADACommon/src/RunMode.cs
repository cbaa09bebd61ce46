/*
 * Whether the program runs in runtime or designer mode; this is distinct from PlugIn.RunMode.
 */
namespace ZALVIRIO.SCADA.Common
{
    public enum RunMode
    {
        Runtime,
        Designer,
    }
}
