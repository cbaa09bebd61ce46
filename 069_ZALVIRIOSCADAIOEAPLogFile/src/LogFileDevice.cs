/*
 * Reads a log file, parses it as JSON or XML according to the configured content type, and pushes
 * one value per configured address to the tag layer. LogProcessed receives the file to read, and
 * each address's RegNo is the path looked up in the parsed document. A lookup that throws is
 * logged and reported as bad quality for that tag only. Start switches the device to
 * scheduled-task mode.
 */
using ZALVIRIO.SCADA.IO.EAPHelper;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.EAP.LogFile
{
    public class LogFileDevice : FileAnalysisDevice
    {
        public override string ClassType
        {
            get
            {
                return typeof(LogFileDevice).FullName + "," + typeof(LogFileDevice).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
        [JsonIgnore]
        protected LogFileConfig LogFileConfig { get; private set; }
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return LogFileConfig;
            }
            set
            {
                // A config of any other type leaves LogFileConfig null.
                LogFileConfig = value as LogFileConfig;
            }
        }
        public override int MaxWritePackageLength => 1;

        protected override bool LogProcessed(string fileName = null)
        {
            List<IOTagValueInfo> result = new List<IOTagValueInfo>();

            // The file is read whole and parsed once, so a parse error here is not caught per
            // address.
            if (LogFileConfig.ContentType.ToUpper() == "JSON")
            {
                if (System.IO.File.Exists(fileName)) 
                {
                    var j = JToken.Parse(System.IO.File.ReadAllText(fileName));

                    foreach (var addr in this.Addresses.Values)
                    {
                        try
                        {
                            // For example, with three addresses where the second path is absent,
                            // the result holds good, BAD, good entries.
                            result.Add(new IOTagValueInfo(addr.TagId, EAPDecodeHelper.GetJsonNodeValue(j, addr.RegNo)));
                        }
                        catch (Exception ex)
                        {
                            Common.Log.Logger.Error(ex.ToString());
                            result.Add(new IOTagValueInfo() { AddressId = addr.TagId, QualityStamp = DataQuality.BAD });
                        }
                    }
                }

            }
            else if (LogFileConfig.ContentType.ToUpper() == "XML")
            {
                if (System.IO.File.Exists(fileName))
                {
                    // DTDs are ignored and no external resolver is used, so the file's
                    // declarations don't pull in outside content.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, IgnoreWhitespace = true };
                    XElement x;
                    // The text is fully read into memory before the reader is created.
                    using (var reader = XmlReader.Create(new System.IO.StringReader(System.IO.File.ReadAllText(fileName)), settings))
                    {
                        x = XElement.Load(reader);
                    }
                    foreach (var addr in this.Addresses.Values)
                    {
                        try
                        {
                            result.Add(new IOTagValueInfo(addr.TagId, EAPDecodeHelper.GetXmlNodeValue(x, addr.RegNo)));
                        }
                        catch (Exception ex)
                        {
                            Common.Log.Logger.Error(ex.ToString());
                            result.Add(new IOTagValueInfo() { AddressId = addr.TagId, QualityStamp = DataQuality.BAD });
                        }
                    }
                }
            };

            // This runs even when the file is missing or the content type is unknown, then with an
            // empty array.
            UpdateIOTagValue(result.ToArray());
            // Always reports the file as processed.
            return true;
        }

        /// <summary>
        /// No cleanup is done after processing.
        /// </summary>
        protected override void ClearLog()
        {
        }

        public override void Start()
        {
            base.Start();

            // Assigned after base.Start has run.
            FileAnalysisConfig.WorkModel = WorkModel.ScheduleTask;
        }
    }
}
