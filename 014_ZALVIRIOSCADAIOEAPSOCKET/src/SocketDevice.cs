/*
 * Polls a device over a socket by sending one text request per register, ending in byte 3, and
 * turning the reply (terminated by the same byte) into tag values. Read addresses are grouped by
 * register; CreateReadCommand writes the request as XML or JSON according to ContentType.
 * ReadResponseHandler strips the terminator, decodes the reply as XML, JSON, CSV or INI, looks up
 * each address's RegNo, and pushes the results to UpdateIOTagValue. Both methods read
 * SocketConfig, so ProtocolConfig must hold a SocketConfig before polling. The write path builds
 * nothing: no address joins a write package and no write command is created.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.EAPHelper;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ZALVIRIO.SCADA.IO.EAP.SOCKET
{
    public class SocketDevice : RealDevice
    {
        /// <summary>
        /// Maps each StringFormat to a name accepted by Encoding.GetEncoding.
        /// </summary>
        private readonly Dictionary<StringFormat, string> stringFormatEncoding = new Dictionary<StringFormat, string>()
        {
            { StringFormat.GB2312, "gb2312" },
            { StringFormat.UTF8, "utf-8" },
            { StringFormat.ASCII, "us-ascii" },
            { StringFormat.Unicode, "utf-16" },
        };

        static SocketDevice()
        {
            // gb2312 is a code-page encoding, which .NET serves only once this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public override string ClassType { get => typeof(SocketDevice).FullName + "," + typeof(SocketDevice).Assembly.ManifestModule.Name; set { } }

        [JsonIgnore]
        protected SocketConfig SocketConfig { get; private set; }

        /// <summary>
        /// The setter uses "as", so assigning any other ProtocolConfig type leaves SocketConfig
        /// null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get => SocketConfig;
            set => SocketConfig = value as SocketConfig;
        }

        public override int MaxWritePackageLength => 1;

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            string sendd;

            // The match ignores case; any ContentType other than XML gets a JSON request, for
            // example {"Command":"R1"} for register R1.
            if (SocketConfig.ContentType.ToUpper() == "XML")
            {
                sendd = $@" 
                        <root>
                            <Command>{ioPackage.Register}</Command>
                        </root>
                      ";
            }
            else
            {
                sendd = new
                {
                    Command = ioPackage.Register
                }.JsonSerialize();
            }
            // The request is always ASCII, whatever StringFormat says; non-ASCII characters in a
            // register name are sent as '?'.
            List<byte> list = Encoding.ASCII.GetBytes(sendd).ToList();
            list.Add((byte)3);

            var data = list.ToArray();

            // EndFlags is the single byte 3, the same terminator appended to the request, so the
            // reply is complete when that byte arrives.
            return new CommandInfo(data, CommandType.无指令直接读, new[]
            {
                new ResponseInfo
                {
                    ResponseType = ResponseType.返回值等于指定的EndFlags,
                    EndFlags = new byte[]{(byte)3}
                }
            });
        }

        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            InvokeResult invokeResult = new InvokeResult();

            // Drops the last byte, the byte-3 terminator, before any parsing.
            var st = new MemoryStream(data.Take(data.Length - 1).ToArray());
            // JSON and CSV replies are decoded with the configured StringFormat encoding, or Encoding.Default if it has no mapping.
            var encoding = stringFormatEncoding.TryGetValue(SocketConfig.StringFormat, out var encodingName) ? Encoding.GetEncoding(encodingName) : Encoding.Default;

            List<IOTagValueInfo> ioTagValueInfos = new List<IOTagValueInfo>();

            if (SocketConfig.ContentType.ToUpper() == "XML")
            {
                // XmlReader finds the encoding from the bytes or the XML declaration, not from
                // StringFormat. DTDs are prohibited and no resolver is set.
                var eel = XElement.Load(XmlReader.Create(st, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true }));

                foreach (var ioaddr in deviceCommand.IoPackage.IoAddresses)
                {
                    try
                    {
                        ioTagValueInfos.Add(new IOTagValueInfo(ioaddr.TagId
                            , EAPDecodeHelper.GetXmlNodeValue(eel, ioaddr.RegNo)
                        ));
                    }
                    catch (System.Exception ex)
                    {
                        // A failed lookup marks only this tag as Bad, and the loop goes on with
                        // the other addresses.
                        Logger.Error(ex.ToString());
                        ioTagValueInfos.Add(new IOTagValueInfo()
                        {
                            AddressId = ioaddr.TagId
                            ,
                            QualityStamp = DataQuality.Bad
                        });
                    }
                }
            }
            // These are separate ifs matched without regard to case. A ContentType matching none
            // of them leaves the list empty.
            if (SocketConfig.ContentType.ToUpper() == "JSON")
            {
                using (StreamReader sr = new StreamReader(st, encoding))
                {
                    var eel = JToken.Parse(sr.ReadToEnd());

                    foreach (var ioaddr in deviceCommand.IoPackage.IoAddresses)
                    {
                        try
                        {
                            ioTagValueInfos.Add(new IOTagValueInfo(ioaddr.TagId
                                , EAPDecodeHelper.GetJsonNodeValue(eel, ioaddr.RegNo)
                            ));
                        }
                        catch (System.Exception ex)
                        {
                            Logger.Error(ex.ToString());
                            ioTagValueInfos.Add(new IOTagValueInfo()
                            {
                                AddressId = ioaddr.TagId,
                                QualityStamp = DataQuality.Bad
                            });
                        }
                    }
                }
            }
            if (SocketConfig.ContentType.ToUpper() == "CSV")
            {
                using (StreamReader sr = new StreamReader(st, encoding))
                {
                    // The reply is split on each newline character, and no per-address catch is
                    // applied here, so a parse error leaves the handler as an exception.
                    ioTagValueInfos = EAPDecodeHelper.GetDataTablevalue(CSVHelper.CsvStringToDataTable(sr.ReadToEnd().Split(Environment.NewLine.ToCharArray()), 0), deviceCommand.IoPackage.IoAddresses);
                }
            }

            if (SocketConfig.ContentType.ToUpper() == "INI")
            {
                // IniHepler reads from a file path, so the reply bytes go into a temporary file,
                // which the finally block deletes.
                string path = Path.GetTempFileName();

                try
                {
                    File.WriteAllBytes(path, data.Take(data.Length - 1).ToArray());
                    var iinih = new IniHepler(path);

                    foreach (var input in deviceCommand.IoPackage.IoAddresses)
                    {
                        // RegNo takes the form section.key; for "Main.Temp", section "Main" and
                        // key "Temp" are read, and any parts after the second are ignored. A RegNo
                        // without a dot throws. The catch below then ends the whole loop, keeping
                        // the values already added.
                        var AddressType = input.RegNo.Split('.')[0];
                        var AddressREg = input.RegNo.Split('.')[1];
                        ioTagValueInfos.Add(new IOTagValueInfo(input.TagId
                            , iinih.readStringData(AddressType, AddressREg)
                        ));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                }
                finally
                {
                    File.Delete(path);
                }
            }

            // Called even when the list is empty.
            UpdateIOTagValue(ioTagValueInfos.ToArray());

            // Returns a new InvokeResult with its default values, whatever the parsing produced.
            return invokeResult;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Addresses that share a register go into one package, so one request serves them all.
            return ioPackage.Register == ioAddress.Register;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Writes are never packaged, so no write command is ever requested.
            return false;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
    }
}
