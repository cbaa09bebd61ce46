/*
 * Reads host identifiers: network adapter MAC addresses, motherboard and CPU IDs, and a list of
 * hardware details.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Interfaces
{
    public interface IHardwareInfo
    {
        List<string> GetNetAdapterMacAddress();
        string GetMotherBoardID();
        string GetCpuID();
        List<string> GetHardwareInfo();
    }
}
