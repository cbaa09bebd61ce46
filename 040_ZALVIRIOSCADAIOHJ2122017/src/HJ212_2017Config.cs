/*
 * Holds the settings the HJ212-2017 driver connects with: IP, port, device number and an optional
 * MN filter. ClassType reports the type's full name plus its assembly module name and ignores
 * assigned values, while ToString joins the fields with commas.
 */
using System.Text;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.HJ212_2017
{
    public class HJ212_2017Config : ProtocolConfig
    {
        public HJ212_2017Config()
        {
        }

        public string IP { get; set; } = "127.0.0.1";

        public int Port { get; set; } = 1883;
        public byte DeviceNo { get; set; } = 1;
        public string MN { get; set; } = "";

        public override string ClassType
        {
            get => typeof(HJ212_2017Config).FullName + "," + typeof(HJ212_2017Config).Assembly.ManifestModule.Name;
            set { }
        }

        public override string ToString()
        {
            var strBuilder = new StringBuilder();
            if (DeviceNo > 0) strBuilder.Append(DeviceNo);
            strBuilder.Append(",");
            strBuilder.Append(IP);
            strBuilder.Append(",");
            strBuilder.Append(Port);
            strBuilder.Append(",");
            strBuilder.Append(MN);

            return strBuilder.ToString();
        }
    }
}
