/*
 * Polls a PW3335 meter over a text protocol and turns its reply into tag values; addresses are
 * never accepted for writing. CreateReadCommand sends one fixed request and waits for the 0x0a end
 * byte. ReadResponseHandler then splits the reply into key/value pairs and maps each key through
 * the tags table. It then updates every address of the read package, and any address that got no
 * value is marked with unknown quality. Init replaces the config with a fresh PW3335Config.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.PW3335
{
    public class PW3335Device : ZALVIRIO.SCADA.IOCore.Device.RealDevice
    {
        /// <summary>
        /// Same scheme as the config class: full type name, comma, module name; assigned values are
        /// ignored.
        /// </summary>
        public override string ClassType
        {
            get { return typeof(PW3335Device).FullName + "," + typeof(PW3335Device).Assembly.ManifestModule.Name; }
            set { }
        }

        [JsonIgnore]
        internal PW3335Config PW3332Config { get; private set; }

        /// <summary>
        /// A value that is not a PW3335Config is stored as null because of the as cast.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => PW3332Config; set => PW3332Config = value as PW3335Config; }
        public override int MaxWritePackageLength => 0;

        /// <summary>
        /// Accepts every address into the current read package.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        public override void Init()
        {
            base.Init();
            // Runs after base.Init, so the config ends up as a new default instance.
            PW3332Config = new PW3335Config();
        }

        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            // Example: "U 230.1;I 0.5" gives entries "U 230.1" and "I 0.5", which become
            // d["Voltag(V)"]=230.1 and d["Current(A)"]=0.5.
            string[] datas = Encoding.ASCII.GetString(data).Split(';');
            var d = new Dictionary<string, object>();
            foreach (var s in datas)
            {

                string[] kv = s.Split(' ');
                if (kv.Length >= 2 && kv[0] != "TIME" )
                {
                    if( double.TryParse(kv[1],out double result) && tags.TryGetValue(kv[0], out string tagName))
                    {
                        // A key that is not in tags is skipped. Only the first numeric value for
                        // each key is kept.
                        if (!d.ContainsKey(tagName))
                        {
                            d.Add(tagName, result);
                        }
                    }
                }
                else if (kv.Length >= 2)
                {
                    // The TIME value is read as hours,minutes,seconds; too few parts, a
                    // non-integer part or a second TIME entry (duplicate Add) throws inside the
                    // try, and that entry is dropped.
                    string[] time = kv[1].Split(',');
                    try
                    {
                        d.Add(tags[kv[0]], new TimeSpan(int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2])));
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            foreach (var ioAddress in deviceCommand.IoPackage.IoAddresses)
            {
                // Register must equal the mapped tag name, such as "Power(W)", not the raw key
                // from the device.
                if (d.ContainsKey(ioAddress.Register))
                {
                    UpdateIOTagValue(new IOTagValueInfo(ioAddress.TagId, d[ioAddress.Register]));
                }
                else
                {
                    UpdateIOTagValue(new IOTagValueInfo(ioAddress.TagId, null) { QualityStamp = DataQuality.UnknowDataQuality });
                }
            }
            // Success is returned even when no value could be parsed.
            return new InvokeResult() { IsSuccess = true };
        }
        /// <summary>
        /// Maps reply keys to tag names. The result dictionary is keyed by these names, and the
        /// numeric branch skips any key outside this table.
        /// </summary>
        private  Dictionary<string, string> tags = new Dictionary<string, string>() {
        {"U","Voltag(V)" },
        {"I", "Current(A)" },
        {"FREQU","Frequency(FREQ)" },
        {"P", "Power(W)" },
        {"PF","PowerFactor(PF)" },
        {"WP","ElectricEnergy(WH)"},
        {"TIME","TIME" },
        {"S","VoltAmpere(VA)" }
        };

        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }

        /// <summary>
        /// Rejecting every address keeps write packages empty. CreateWriteCommand and
        /// WriteResponseHandler both return null.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // The response counts as complete when the 0x0a end flag byte arrives.
            return new CommandInfo(new byte[]
                  {
                         0x3a, 0x4d, 0x45, 0x41, 0x53, 0x3f, 0x20, 0x56, 0x2c, 0x41, 0x2c, 0x46, 0x52, 0x45, 0x51, 0x2c, 0x57, 0x2c, 0x50, 0x46, 0x2c, 0x57, 0x48, 0x2c, 0x54, 0x49, 0x4d, 0x45, 0x2c, 0x56, 0x41, 0x2c, 0x56, 0x0a
                  }, CommandType.Receive, new ResponseInfo()
                  {
                      ResponseType = ResponseType.WaitEnd,
                      EndFlags = new byte[] { 0x0a }
                  });
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }
    }
}
