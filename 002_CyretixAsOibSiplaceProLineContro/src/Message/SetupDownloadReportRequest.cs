using System;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.LineControl.Contracts.Message
{
    /// <summary>
    /// Report of a setup download to a line station, sent to ISetupDownload/ISetupDownloadReceiver. The fields are
    /// those of the SetupDownloadLongEvent callback (LineControl.Proxy.Business.Objects).
    /// </summary>
    [MessageContract(IsWrapped = true)]
    public class SetupDownloadReportRequest
    {
        [MessageBodyMember] public string ServiceComputer { get; set; }
        [MessageBodyMember] public DateTime DownloadTime { get; set; }
        [MessageBodyMember] public string LinePath { get; set; }
        [MessageBodyMember] public long LineOID { get; set; }
        [MessageBodyMember] public string FullyTypedDevicePath { get; set; }
        [MessageBodyMember] public long DeviceOID { get; set; }
        [MessageBodyMember] public string FullyTypedDeviceSetupPath { get; set; }
        [MessageBodyMember] public long DeviceSetupOID { get; set; }
    }
}
