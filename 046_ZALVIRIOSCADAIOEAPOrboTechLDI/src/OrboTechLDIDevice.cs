/*
 * Drives an LDI machine over a session using 0x02…0x03 framed XML messages. Connect sends a
 * handshake once the base connection succeeds. PushDataHandler takes each frame that ends in 0x03
 * and deserializes it. On a handshake it stores the machine type and id from the reply and answers
 * with sync. Alarms go to the project's AlarmCommand object, and XML values go to tags whose
 * Register equals the event name. Start runs a Scan thread that requests a reset after a
 * disconnect or 120 s of silence, and the batch and recipe methods send each command between
 * goRemote and goLocal.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.EAPHelper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;

public class OrboTechLDIDevice : RealDevice
{
    private readonly Dictionary<StringFormat, string> stringFormatEncoding = new Dictionary<StringFormat, string>
    {
        { StringFormat.GB2312, "gb2312" },
        { StringFormat.UTF8, "utf-8" },
        { StringFormat.ASCII, "us-ascii" },
        { StringFormat.Unicode, "utf-16" }
    };

    /// <summary>
    /// The defaults are used until a handshake from the machine replaces them; every outgoing
    /// header copies MachineType and MachineId.
    /// </summary>
    public string MachineType { get; set; } = "machine_type1";

    public string MachineId { get; set; } = "to1";
    public override string ClassType
    {
        get => typeof(OrboTechLDIDevice).FullName + "," + typeof(OrboTechLDIDevice).Assembly.ManifestModule.Name;
        set { }
    }

    [JsonIgnore]
    protected new OrboTechLDIConfig LDIConfig { get; private set; }

    public override ProtocolConfig ProtocolConfig
    {
        get => LDIConfig;
        // The `as` cast leaves LDIConfig null for any other config type.
        set => LDIConfig = value as OrboTechLDIConfig;
    }

    public override int MaxWritePackageLength => 1;

    protected override IOCore.Command.InvokeResult Connect()
    {
        // The handshake uses message id 1 and the default Pri type; the write result is returned,
        // so a failed write makes Connect fail.
        if (base.Connect().IsSuccess == true) {
            var msg = new Message
            {
                Header = new Header
                {
                    From = "MES",
                    Machine_Type = MachineType,
                    To = MachineId,
                    Time = DateTimeFormat(DateTime.Now),
                    Msg_name = "handshake"
                },
                Data = new Data
                {
                    Body = new handshake()
                }
            };
            var c = new OrboTechCommand() { MessageId = 1, Message = msg };
            return IOController.Session.Write(c.Enconding());
        }
        return new IOCore.Command.InvokeResult() { IsSuccess = false };
    }


    public override ControlStrategy ControlType => ControlStrategy.SendWhenConnected;

    /// <summary>
    /// A pushed frame counts as complete at byte 0x03, the end byte Enconding appends.
    /// </summary>
    protected override PushResponseInfo[] BuildPushDataInfo()
    {
        return new PushResponseInfo[]
        {
            new IOCore.Command.PushResponseInfo {
                ResponseType=ResponseType.PushWithEndFlags,
                EndFlags=new byte[]{0x03 }
            }
        };
    }

    /// <summary>
    /// No polled read command is built; in this class tag values change only in PushDataHandler.
    /// </summary>
    protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
    {
        return null;
    }

    private void Scan(object obj)
    {
        // Every 10 ms, a dropped channel or more than 120 s since the last frame raises a channel
        // error, requests a reset and ends the loop; exceptions are ignored and the loop keeps
        // going. Stop ends it by clearing _isWork.
        while (_isWork) {
            try {
                if ((Channels[0]?.IsConnected != true) || (DateTime.Now - LastScanTime).TotalSeconds > 120) {
                    ChannelErrorHandler();
                    base.OnNeedReset();
                    break;
                }
            } catch {
            }
            Thread.Sleep(10);
        }
    }

    protected override InvokeResult PushDataHandler(byte[] data)
    {
        // A frame needs more than 20 bytes: 19 prefix bytes (0x02 plus 18 header characters), a
        // body, and the trailing 0x03.
        if (data != null && data.Length > 20) {
            LastScanTime = DateTime.Now;
            var head = System.Text.Encoding.UTF8.GetString(data, 0, 19);
            // With a 300-byte frame the body is bytes 19 to 298, so the final 0x03 is dropped.
            var body = data.Skip(19).Take(data.Length - 20);

            var msg = System.Text.Encoding.UTF8.GetString(body.ToArray());

            var message = ZALVIRIO.SCADA.IO.SMT.XmlHepler.Deserialize<Message>(msg, "message");
            var eventname = message.Header.Msg_name;

            // Escaped markup is turned back into tags after deserialization, so the log and
            // XElement.Parse see nested XML as elements.
            msg = msg.Replace("&lt;", "<").Replace("&gt;", ">");

            if (LDIConfig.LogModel == "简单") {
                // Characters 6 to 11 of the prefix hold the six-digit message id (0 is 0x02, 1–2
                // "10", 3–5 the type).
                System.Console.WriteLine("LDI Receive： " + eventname + " #" + head.Substring(6, 6) + " ");
                ZALVIRIO.SCADA.Common.Log.Logger.Trace("LDI Receive： " + eventname + " #" + head.Substring(6, 6) + " ");
            }
            else {
                System.Console.WriteLine("LDI Receive:  " + eventname + " \r\n"+ msg);
                ZALVIRIO.SCADA.Common.Log.Logger.Trace("LDI Receive:  " + eventname + " \r\n" + msg);
            }

            var xmlDoc = XElement.Parse(msg);
            var values = new List<IOTagValueInfo>();

            // A handshake updates the machine identity used by all later headers and is answered
            // with a sync message, id 2, with no data; it returns before alarm and tag handling.
            if (eventname == "handshake") {
                this.MachineType = message.Header.Machine_Type;
                this.MachineId = message.Header.From;
                var msg1 = new Message
                {
                    Header = new Header
                    {
                        From = "MES",
                        Machine_Type = MachineType,
                        To = this.MachineId,
                        Time = this.DateTimeFormat(DateTime.Now),
                        Msg_name = "sync"
                    },
                    Data = null
                };
                var c = new OrboTechCommand() { MessageId = 2, Message = msg1 };
                IOController.Session.Write(c.Enconding());


                return new InvokeResult() { IsSuccess = true };
            }
            var alarm = message.Data?.Body as Alarm;
            // An alarm is passed as a dictionary to AddAlarm on the project object "AlarmCommand"
            // through an emitted invoker, with level fixed at Info, values 0 and this host's
            // machine name as source; tag mapping still runs afterwards.
            if (alarm != null) {
                var alarmService = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];

                var fastMethod = DynamicEmitCalls.GetMethodInvoker(alarmService.GetType().GetMethod("AddAlarm", new[] { typeof(Dictionary<string, object>) }));
                var alarmParamasInfo = new Dictionary<string, object>
                {
                    { "AlarmType",alarm.Name},
                    { "AlarmLevel","Info" },
                    {"AlarmValue",0 },
                    { "LimitValue",0},
                    { "AlarmSource",Environment.MachineName},
                    { "AlarmContent",alarm.Description},
                    { "LinkAlarmPath","Alarm."+FullName}
                };
                var parameter = new object[] { alarmParamasInfo };
                fastMethod.Invoke(alarmService, parameter);
            }

            // Each address registered under this event takes the value at its RegNo path; a failed
            // lookup skips only that tag, and an empty list is still pushed.
            foreach (var item in Addresses) {
                if (item.Value.Register == eventname) {
                    try {
                        values.Add(new IOTagValueInfo(item.Key, xmlDoc.GetXmlNodeValue(item.Value.RegNo)));
                    } catch (Exception) {
                        continue;
                    }
                }
            }
            this.UpdateIOTagValue(values.ToArray());
            return new InvokeResult() { IsSuccess = true };
        }
        else {
            return new InvokeResult() { IsSuccess = false };
        }
    }

    protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
    {
        // Read packages group addresses by Register, which holds an event name.
        return ioPackage.Register == ioAddress.Register;
    }

    /// <summary>
    /// Writes through the device framework are disabled; commands go out through the public batch
    /// and recipe methods instead.
    /// </summary>
    protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
    {
        return new InvokeResult() { IsSuccess = false };
    }

    protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
    {
        return false;
    }

    protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
    {
        return null;
    }

    string DateTimeFormat(DateTime date)
    {
        // Formats the current local time with an en-GB abbreviated month and milliseconds, the
        // pattern ParseDateTime accepts.
        return DateTime.Now.ToString("yyyy-MMM-dd HH:mm:ss.fff", CultureInfo.CreateSpecificCulture("en-GB"));
    }

    /// <summary>
    /// 使用工单开始一个批次
    /// </summary>
    /// <param name="batch"></param>
    /// <returns></returns>
    public bool StartBatchByJob(StartBatchByJob batch)
    {
        // The goRemote and command write results are ignored; only the goLocal result is returned.
        GoRemote();
        SendCommand(batch);
        return GoLocal();
    }

    public bool StartBatchById(StartBatchById batch)
    {
        GoRemote();
        SendCommand(batch);
        return GoLocal();
    }

    public bool SetRepice(SetRecipeForBatchId recipe)
    {
        GoRemote();
        SendCommand(recipe);
        return GoLocal();
    }

    bool GoRemote()
    {
        return SendCommand(new GoRemote());
    }

    bool SendCommand(object cmd)
    {
        // cmd must be one of the types declared on Command.CommandBody for the XML serializer to
        // emit it; the frame reuses message id 2.
        var msg = new Message
        {
            Header = new Header
            {
                From = "MES",
                Machine_Type = MachineType,
                To = this.MachineId,
                Time = this.DateTimeFormat(DateTime.Now),
                Msg_name = "command",
            },
            Data = new Data
            {
                Body = new Command
                {
                    CommandBody = cmd
                }
            }
        };
        var c = new OrboTechCommand() { MessageId = 2, Message = msg };
        return this.IOController.Session.Write(c.Enconding()).IsSuccess;
    }

    bool GoLocal()
    {
        return SendCommand(new Golocal());
    }

    DateTime? ParseDateTime(string str)
    {
        if (string.IsNullOrEmpty(str)) {
            return null;
        }
        DateTime d;
        if (DateTime.TryParseExact(str, "yyyy-MMM-dd HH:mm:ss.fff", CultureInfo.CreateSpecificCulture("en-GB"), DateTimeStyles.None, out d)) {
            return d;
        }
        return null;
    }

    public override void Init()
    {
        // Set before base.Init so it is in place while the base initialization runs.
        Channels[0].IsSingleThread = false;
        base.Init();
    }

    protected override void BeforeStartScan()
    {
        base.BeforeStartScan();
    }
    /// <summary>
    /// Set after base.Start and before the Scan thread starts; clearing it ends Scan on its next
    /// pass.
    /// </summary>
    bool _isWork = false;
    public override void Start()
    {
        base.Start();
        _isWork = true;
        Thread thread = new Thread(Scan);
        thread.Start();
    }

    public override void Stop()
    {
        base.Stop();
        _isWork = false;
    }

    protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
    {
        // No read commands are built, so read responses are always reported as failed.
        return new InvokeResult() { IsSuccess = false };
    }
}
