using Newtonsoft.Json;
using SCADA.Drive;

namespace SCADA.Drive.Remote
{
    /// <summary>
    /// Flat snapshot of a device's identity, connection and run state, serialisable with
    /// Newtonsoft.Json.
    /// </summary>
    public class PropotcolDto
    {
        public string DeviceID { get; set; }
        public string DeviceDesc { get; set; }
        public string ProtoclType { get; set; }
        public string TargetDevice { get; set; }
        public int DeviceAddress { get; set; }
        public Comm.ConnectStates ConnectState { get; set; }
        public string CommWay { get; set; }
        public string CommParameter { get; set; }
        public RunState RunState { get; set; }
    }
}
