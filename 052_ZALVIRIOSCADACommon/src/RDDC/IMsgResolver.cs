/*
 * Resolves one Msg and reports the outcome as a bool.
 */
using ZALVIRIO.SCADA.Common.Message;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public interface IMsgResolver
    {
        bool Resolve(Msg msg);
    }
}
