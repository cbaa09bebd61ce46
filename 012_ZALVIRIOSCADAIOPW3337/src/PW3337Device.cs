/*
 * Polls a PW3337 meter with one request per read: a fixed query frame is sent, and the
 * semicolon-separated text reply is parsed into tag-name/value pairs. Each address in the read
 * package then gets either its value or a null with Bad quality. The tags table maps reply keys to
 * the names that addresses must carry in Register. Writing is disabled throughout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Command;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.PW3337
{
    public class PW3337Device : RealDevice
    {
        /// <summary>
        /// Maps each reply key to the name that is matched against IOAddress.Register; keys not
        /// listed here are dropped.
        /// </summary>
        private Dictionary<string, string> tags = new Dictionary<string, string>()
        {
            {"U0","Usum"},
            {"I0","Isum"},
            {"S0","PFSum"},
            {"P0","PSum"},
            //Channel1
            {"U1","Voltag1(V)"},
            {"I1","Current1(A)"},
            {"FREQU1","Frequency1(FREQ)"},
            {"P1","Power1(W)"},
            {"PF1","PowerFactor1(PF)"},
            {"WP1","ElectricEnergy1(WH)"},
            {"S1","VoltAmpere1(VA)"},
            //Channel2
            {"U2","Voltag2(V)"},
            {"I2","Current2(A)"},
            {"FREQU2","Frequency2(FREQ)"},
            {"P2","Power2(W)"},
            {"PF2","PowerFactor2(PF)"},
            {"WP2","ElectricEnergy2(WH)"},
            {"S2","VoltAmpere2(VA)"},
            //Channel3
            {"U3","Voltag3(V)"},
            {"I3","Current3(A)"},
            {"FREQU3","Frequency3(FREQ)"},
            {"P3","Power3(W)"},
            {"PF3","PowerFactor3(PF)"},
            {"WP3","ElectricEnergy3(WH)"},
            {"S3","VoltAmpere3(VA)"},
            //Time
            {"TIME","TIME"}
        };
        public override string ClassType
        {
            get
            {
                // Yields the type's full name and its assembly module name, joined by a comma; the
                // setter discards any value.
                return typeof(PW3337Device).FullName + "," + typeof(PW3337Device).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
        /// <summary>
        /// Kept out of JSON; the configuration is exposed through ProtocolConfig instead.
        /// </summary>
        [JsonIgnore]
        internal PW3337Config PW3337Config { get; private set; }
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return PW3337Config;
            }
            set
            {
                // A configuration of any other type leaves this null.
                PW3337Config = value as PW3337Config;
            }
        }

        /// <summary>
        /// Writes are never packaged (CanAddToWriteIoPackage returns false).
        /// </summary>
        public override int MaxWritePackageLength => 0;

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Every address joins the same package, since one read command fetches all values.
            return true;
        }
        public override void Init()
        {
            base.Init();
            // Replaces any configuration with a new default one (ProgramPort 8888) after base
            // initialisation.
            PW3337Config = new PW3337Config();
        }
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            // The reply is read as ASCII and cut into entries at ';', each expected to be a key
            // and a value separated by one space.
            var values = System.Text.Encoding.ASCII.GetString(data).Split(';');
            var result = new Dictionary<string, object>();
            foreach (var value in values)
            {
                var valueSplit = value.Split(' ');
                // Entries with no value part also land here: indexing valueSplit[1] throws, and
                // the catch skips them.
                if (valueSplit.Length < 2 || valueSplit[0] == "TIME")
                {//time
                    try
                    {
                        var timeSplit = valueSplit[1].Split(',');
                        // For example "TIME 12,30,05" becomes the TimeSpan 12:30:05 under the tag
                        // TIME; a malformed time or a repeated key is skipped by the catch.
                        result.Add(tags[valueSplit[0]], new TimeSpan(int.Parse(timeSplit[0]), int.Parse(timeSplit[1]), int.Parse(timeSplit[2])));
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    continue;
                }
                // For example "U1 230.5" stores 230.5 under Voltag1(V); unknown keys and
                // unparsable numbers are ignored, and the first value for a name wins.
                if (tags.TryGetValue(valueSplit[0], out string tagName) && double.TryParse(valueSplit[1], out double outValue) && !result.ContainsKey(tagName))
                    result.Add(tagName, outValue);
            }
            foreach(var address in deviceCommand.IoPackage.IoAddresses)
            {
                // Register must hold the mapped name, such as Voltag1(V), not the raw reply key.
                if (result.ContainsKey(address.Register))
                    UpdateIOTagValue(new IOTagValueInfo(address.TagId, result[address.Register]));
                else
                    UpdateIOTagValue(new IOTagValueInfo(address.TagId, null) { QualityStamp = DataQuality.Bad });
            }
            // Reports success even when some or all addresses were marked Bad.
            return new InvokeResult() { IsSuccess = true, Message = null };
        }
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // The reply is treated as complete once the byte 0x0A is received.
            var req = new ResponseInfo()
            {
                ResponseType = ResponseType.ContainsEndFlags,
                EndFlags = new byte[] { 0x0A }
            };

            // The request is the same fixed byte sequence on every poll, ending in 0x0D 0x0A,
            // whichever addresses are in the package.
            return new CommandInfo(new byte[] {0x3A,0x4D,0x45,0x41,0x53,0x3F,0x20,0x56,0x30,0x2C,0x41,0x30,0x2C,0x56,0x41,
                                                0x30,0x2C,0x57,0x30,0x2C,0x56,0x31,0x2C,0x41,0x31,0x2C,0x46,0x52,0x45,0x51,
                                                0x31,0x2C,0x57,0x31,0x2C,0x50,0x46,0x31,0x2C,0x57,0x48,0x31,0x2C,0x56,0x41,
                                                0x31,0x2C,0x56,0x32,0x2C,0x41,0x32,0x2C,0x46,0x52,0x45,0x51,0x32,0x2C,0x57,
                                                0x32,0x2C,0x50,0x46,0x32,0x2C,0x57,0x48,0x32,0x2C,0x56,0x41,0x32,0x2C,0x56,
                                                0x33,0x2C,0x41,0x33,0x2C,0x46,0x52,0x45,0x51,0x33,0x2C,0x57,0x33,0x2C,0x50,
                                                0x46,0x33,0x2C,0x57,0x48,0x33,0x2C,0x56,0x41,0x33,0x2C,0x54,0x49,0x4D,0x45,
                                                0x0D,0x0A},CommandType.Read, req);
        }
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }
    }
}
