/*
 * Holds the settings for a SECS device connection as Newtonsoft.Json-serialized properties, each
 * with a default: a device number, start-up setup items, timers T1–T8 and a link-test interval.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.SECSHelper;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECS
{
    public class SECSConfig : ProtocolConfig
    {
        /// <summary>
        /// Written to JSON even when it equals its default of 1, overriding any serializer setting
        /// that drops default values.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int DeviceNo { set; get; } = 1;

        public List<SecsStartSetupItem> SecsStartSetups { set; get; } = new List<SecsStartSetupItem>();

        public double T1 { get; set; } = 0.5;
        public double T2 { get; set; } = 1;
        public double T3 { get; set; } = 45;
        public double T4 { get; set; } = 10;
        public double T5 { get; set; } = 10;
        public double T6 { get; set; } = 10;
        public double T7 { get; set; } = 10;
        public double T8 { get; set; } = 10;
        public double LinkTest { get; set; } = 120;

        /// <summary>
        /// Always returns this type's full name and its module file name, joined by a comma; the
        /// empty setter makes any assignment, including a deserialized one, have no effect.
        /// </summary>
        public override string ClassType { get => typeof(SECSConfig).FullName + "," + typeof(SECSConfig).Assembly.ManifestModule.Name; set { } }

        public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
        {
            return base.CalcIOAddress(ioAddress, count);
        }

        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();
            // A positive number becomes the whole text, so 3 gives "3"; zero or a negative number
            // gives an empty string.
            if (DeviceNo > 0)
            {
                txt.Append($"{DeviceNo.ToString()}");
            }
            return txt.ToString();
        }
    }

}
