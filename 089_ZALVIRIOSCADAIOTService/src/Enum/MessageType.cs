/*
 * Defines message kinds with explicit integer codes 0 through 7, so each numeric value stays
 * fixed.
 */
using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    public enum MessageType
    {
        DataReport = 0,
        Authenticate = 1,
        Ping = 2,
        Pong = 3,
        Subscribe = 4,
        UnSubscribe = 5,
        OrderIssued = 6,
        OrderAck = 7
    }
}
