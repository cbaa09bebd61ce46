/*
 * Identifies a network service by a settable name and Guid.
 */
using System;

namespace ZALVIRIO.SCADA.Common.PlugIn
{
    public interface INetService
    {
        string ServiceName { get; set; }
        Guid ServiceGuid { get; set; }
    }
}
