/*
 * Polls a Haas controller with fixed ASCII queries, one query per information register.
 * CreateReadCommand maps a dotted register such as "Information.Mode" to its query bytes and picks
 * the response end mark from the configured communication model. ReadResponseHandler decodes the
 * reply through HaasMessage, extracts the value for that register and pushes it to every tag bound
 * to it. It finds those tags in the lookup that Start builds, so Start must run before any
 * response is handled. Writing is not handled: both the write command and the write response
 * handler return null.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using System.ComponentModel;


namespace ZALVIRIO.SCADA.IO.CNC.Haas
{
    [DisplayName("哈斯控制器")]
    public class HaasDevice : BaseCNCDevice
    {
        public override string ClassType
        {
            get { return typeof(HaasDevice).FullName + "," + typeof(HaasDevice).Assembly.ManifestModule.Name; }
            set { }
        }

        [JsonIgnore]
        internal HaasConfig _haasConfig { get; private set; }

        public override ProtocolConfig ProtocolConfig
        {
            get => _haasConfig;
            // If the assigned config is not a HaasConfig, the field becomes null;
            // CreateReadCommand then falls into its catch and returns an empty command.
            set => _haasConfig = value as HaasConfig;
        }

        public override int MaxWritePackageLength { get { return 0; } }
        private Thread _thread;
        private bool _isWork = false;

        /// <summary>
        /// Keys are register names separated by backslashes; CreateReadCommand converts the dotted
        /// register form to this form before the lookup. Each value is sent as-is as ASCII bytes,
        /// line terminator included.
        /// </summary>
        private Dictionary<string, string> AddressToCmd = new Dictionary<string, string>()
        {
            { "Information\\NC_Ver","?Q101\r\n"},
            { "Information\\Mode","?Q104\r\n"},
            { "Information\\Status","?Q500\r\n"},
            { "Information\\PartCount","?Q402\r\n"},
            { "Information\\ActSpindle","?Q600 3027\r\n"},
            { "Information\\CuttingTimePerCycle","?Q303\r\n"},
            { "Information\\PowerOnTime","?Q300\r\n"},
            { "Information\\ToolNumber","?Q600 3026\r\n"},
        };

        /// <summary>
        /// Returns the backslash form of the keys, not the dotted form that registers carry at read
        /// time.
        /// </summary>
        public override IEnumerable<string> GetSystemPara()
        {
            return this.AddressToCmd.Keys.ToList();
        }

        public override void Start()
        {
            base.Start();
            // Groups tag ids by register, so that when several tags share one register, one
            // response updates them all; the lookup is rebuilt on every Start, after base.Start.
            tagAddress = Addresses.Values.ToLookup(t => t.Register, t => t.TagId);
        }

        protected void OnScan()
        {
            while (_isWork)
            {
                Thread.Sleep(500);
            }
        }

        private ILookup<string, long> tagAddress;

        private void UpdateTagValue(string regNo, object value)
        {
            List<IOTagValueInfo> results = new List<IOTagValueInfo>();
            // A register with no tags gives an empty group from the lookup, so an empty array is
            // sent rather than an exception raised.
            foreach(var tag in tagAddress[regNo])
            {
                results.Add(new IOTagValueInfo(tag, value));
            }
            UpdateIOTagValue(results.ToArray());
        }

        private int TimeSpanToSecond(string str)
        {
            // Example: "12:05:30" gives 12*3600 + 5*60 + 30 = 43530. Input without exactly three
            // colon-separated parts returns 0; a non-numeric part makes int.Parse throw, and the
            // caller's catch turns that into a failed result.
            string[] strs = Regex.Split(str, ":");
            if (strs.Length == 3)
            {
                return (((int.Parse(strs[0]) * 3600) + (int.Parse(strs[1]) * 60)) + int.Parse(strs[2]));
            }
            return 0;
        }

        /// <summary>
        /// 处理读的响应
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {

            // The register is in dotted form here, which matches both the branch tests below and
            // the lookup keys that UpdateTagValue uses.
            var strAddress = deviceCommand.IoPackage.Register;
            var msg = new HaasMessage();
            // Decoding runs outside the try, so an exception it raises, for instance on an empty
            // response, leaves this method instead of becoming a failed result.
            msg.Decoding(data.ToList());
            try
            {
                //设备状态
                if (strAddress == "Information.Status")
                {
                    if (msg.MessageStr.StartsWith(">PROGRAM"))
                    {
                        // Takes the third comma-separated field, so ">PROGRAM,A,B" gives "B". A
                        // reply with fewer fields throws, and that ends as a failed result.
                        var strs = Regex.Split(msg.MessageStr, ",");
                        var value = strs[2];
                        UpdateTagValue(strAddress, value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                    else if (msg.MessageStr.StartsWith(">STATUS"))
                    {
                        // Takes the second space-separated token, so ">STATUS X" gives "X".
                        var strs = Regex.Split(msg.MessageStr, " ");
                        var value = strs[1];
                        UpdateTagValue(strAddress, value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                    // Any other reply for the status register counts as a failure.
                    return new InvokeResult() { IsSuccess = false };
                }
                //开机累计时间
                else if (strAddress == "Information.PowerOnTime")
                {
                    // Converts the hour:minute:second value into a total number of seconds through
                    // TimeSpanToSecond.
                    UpdateTagValue(strAddress, TimeSpanToSecond(msg.Value));
                    return new InvokeResult() { IsSuccess = true };
                }
                else if (strAddress == "Information.CuttingTimePerCycle")
                {
                    // TimeSpan.Parse turns "00:05:30" into 330 seconds; the cast drops any
                    // fractional seconds, and a parse error is caught below.
                    UpdateTagValue(strAddress, (int)TimeSpan.Parse(msg.Value).TotalSeconds);
                    return new InvokeResult() { IsSuccess = true };
                }
                //NC固件软件版本
                else if (strAddress == "Information.NC_Ver")
                {
                    // These branches accept a reply only when its header carries the expected
                    // prefix; a mismatch falls through to the failed result at the end.
                    if (msg.MessageStr.StartsWith(">SOFTWARE"))
                    {
                        UpdateTagValue(strAddress, msg.Value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                }
                //零件计数
                else if (strAddress == "Information.PartCount")
                {
                    if (msg.MessageStr.StartsWith(">M30 #1"))
                    {
                        UpdateTagValue(strAddress, msg.Value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                }
                //Mode
                else if (strAddress == "Information.Mode")
                {
                    if (msg.MessageStr.StartsWith(">MODE"))
                    {
                        UpdateTagValue(strAddress, msg.Value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                }
                //Spindle Actual RPM
                else if (strAddress == "Information.ActSpindle")
                {
                    // Replies for spindle speed and for tool number share this prefix, so only the
                    // register decides which tags receive the value.
                    if (msg.MessageStr.StartsWith(">MACRO"))
                    {
                        UpdateTagValue(strAddress, msg.Value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                }
                //Tool Number
                else if (strAddress == "Information.ToolNumber")
                {
                    if (msg.MessageStr.StartsWith(">MACRO"))
                    {
                        UpdateTagValue(strAddress, msg.Value);
                        return new InvokeResult() { IsSuccess = true };
                    }
                }
                
            }
            catch (Exception)
            {
            }
            // Reached for an unrecognised register, for a prefix mismatch or after any caught
            // exception.
            return new InvokeResult() { IsSuccess = false };
        }

        /// <summary>
        /// 处理写的响应
        /// </summary>
        /// <param name="deviceCommand"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            return null;
        }
        /// <summary>
        /// 是否可以添加到写包
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Answers false for every package and address pair.
            return false;
        }
        /// <summary>
        /// 是否可以添加到读包
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Answers false for reads as well; CreateReadCommand handles only the single register
            // in ioPackage.Register.
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            try
            {
                // Example: "Information.Mode" becomes "Information\Mode" and maps to "?Q104\r\n".
                // An unknown register throws KeyNotFoundException, which is logged below.
                var addressType = ioPackage.Register.Replace(".", "\\");
                var cmd = AddressToCmd[addressType];
                // The EIA232 end mark is the other mode's end mark without its leading 0x17 byte;
                // HaasMessage removes a trailing 0x17 when it decodes.
                if (this._haasConfig.CommunicationModel == HaasCommunicationModel.EIA232)
                {
                    return new CommandInfo(Encoding.ASCII.GetBytes(cmd), CommandType.ASCII)
                    {
                        ResponseInfos = new ResponseInfo[]
                        {
                            new ResponseInfo()
                            {
                                ResponseType = ResponseType.EndMark,
                                EndFlags = new byte[] { 0x0D, 0x0A, 0x3E }
                            }
                        }
                    };
                }
                else
                {
                    return new CommandInfo(Encoding.ASCII.GetBytes(cmd), CommandType.ASCII)
                    {
                        ResponseInfos = new ResponseInfo[]
                        {
                            new ResponseInfo()
                            {
                                ResponseType = ResponseType.EndMark,
                                EndFlags = new byte[] { 0x17,0x0D, 0x0A, 0x3E }
                            }
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            // Fallback after an error: an empty payload with no expected responses.
            return new CommandInfo(new byte[] { }, CommandType.ASCII)
            {
                ResponseInfos = new ResponseInfo[] { }
            };
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }
    }
}
