/*
 * Defines the callback signatures for download, setup download and service connectivity
 * notifications. The download and setup download signatures come in pairs: the Obsolete-marked one
 * carries int object identifiers, and its replacement carries long ones with otherwise identical
 * parameters in the same order.
 */
using System;
using Cyretix.As.Oib.SiplacePro.LineControl.Contracts;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Proxy.Business.Objects
{
    /// <summary>
    /// This basic form carries names only, with no object identifiers; both extended forms keep
    /// these nine parameters first and append five identifiers.
    /// </summary>
    public delegate void DownloadEvent(string strServiceComputer, DateTime DownloadTime, string LineName, string StationName, ConveyorLanes Lanes, string JobName, string RecipeName, string ProductionScheduleName, string ProductionScheduleElementId);

    [Obsolete("Please use the event which uses OIDs of type long.")]
    public delegate void DownloadExtendedEvent(string strServiceComputer, DateTime DownloadTime, string LineName, string StationName, ConveyorLanes Lanes, string JobName, string RecipeName, string ProductionScheduleName, string ProductionScheduleElementId, int LineOID, int StationOID, int JobOID, int RecipOID, int ProductionScheduleOID);

    public delegate void DownloadExtendedLongEvent(string strServiceComputer, DateTime DownloadTime, string LineName, string StationName, ConveyorLanes Lanes, string JobName, string RecipeName, string ProductionScheduleName, string ProductionScheduleElementId, long LineOID, long StationOID, long JobOID, long RecipOID, long ProductionScheduleOID);

    /// <summary>
    /// Reconnect and unreachable share one signature, so a single handler method can be attached to
    /// either.
    /// </summary>
    public delegate void ServiceReconnectEvent(string strServiceEndpoint, string strComment);

    public delegate void ServiceUnreachableEvent(string strServiceEndpoint, string strComment);

    [Obsolete("Please use the event which uses OIDs of type long.")]
    public delegate void SetupDownloadEvent(string serviceComputer, DateTime downloadTime, string linePath, int lineOID, string fullyTypedDevicePath, int deviceOID, string fullyTypedDeviceSetupPath, int deviceSetupOID);

    /// <summary>
    /// Each identifier directly follows the line, device or device setup path it pairs with.
    /// </summary>
    public delegate void SetupDownloadLongEvent(string serviceComputer, DateTime downloadTime, string linePath, long lineOID, string fullyTypedDevicePath, long deviceOID, string fullyTypedDeviceSetupPath, long deviceSetupOID);
}
