/*
 * Builds and reads the tab-separated text telegrams exchanged with a host for placement-machine
 * events: alarms on and off, module state changes, nozzle usage, part supply, board check-in and
 * check-out, and program changes, each with its acknowledgement. Each class carries one message's
 * fields as properties. In most classes the string constructor trims the telegram, splits it into
 * tab fields, checks that field 0 equals the inherited CommandName, and then reads the remaining
 * fields by fixed position. Encoding writes the properties back in the same positional order with
 * string.Format, passes the text to NXTHelper.CommandWarp, stores the bytes in the inherited
 * SendByte and returns them. The nozzle and board-component record classes are held in lists on
 * their parent messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA
{
    namespace SMT
    {
        namespace NXT
        {
            /// <summary>
            /// CommandName:MC-ALARM-OFF
            /// CommandMode:5
            /// 对于每个警报停止消息，机器应等待最大时间 5 秒，然后发送 "准备接收"。
            /// </summary>
            class MCALARMOFF : HostInterfaceCommand
            {
                /// <summary>
                /// Leaves every property at its default, so the properties must be assigned before
                /// Encoding. Otherwise Time is formatted from DateTime.MinValue and the string
                /// fields come out as empty slots.
                /// </summary>
                public MCALARMOFF()
                {
                }
                /// <summary>
                /// Reads a received alarm-off telegram. Its first line holds name, sequence, time,
                /// line, machine, module, error code and sub error code at tab positions 0 to 7,
                /// and the two codes arrive as hexadecimal text.
                /// </summary>
                public MCALARMOFF(string str)
                {
                    // Trimming removes surrounding whitespace, including a trailing carriage
                    // return or line feed. Without it, the last field would carry that character,
                    // or a final '\r' would add an empty line.
                    string telegram = str.Trim();
                    // Only the first carriage-return line is used below, so any further lines in
                    // the telegram are ignored.
                    string[] strLin = telegram.Split('\r');
                    // Fields are found by tab position only. An empty field still takes its slot,
                    // which keeps every later index aligned.
                    string[] Types = strLin[0].Split('\t');
                    // On a name mismatch the code only logs a trace error and throws nothing. The
                    // object then keeps default values everywhere, including SeqID.
                    if (Types[0] != CommandName)
                    {
                        // The message names the expected command so the trace shows which class
                        // rejected the telegram.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // int.Parse throws FormatException on non-numeric text. Indexing past the
                        // last field throws IndexOutOfRangeException, so a short or malformed
                        // telegram ends the constructor with an exception instead of a logged
                        // error.
                        SeqID = int.Parse(Types[1]);
                        // NXTHelper.DateTimePares converts the time text. Encoding writes this
                        // value back as yyyyMMddHHmmss, fourteen digits with no separators.
                        Time = NXTHelper.DateTimePares(Types[2]);

                        // Line and machine names are kept as raw text, with no validation or
                        // trimming of individual fields.
                        LineName = (Types[3]);
                        MachineName = (Types[4]);
                        // The module field must be decimal integer text. A blank module field
                        // makes int.Parse throw.
                        ModuleNo = int.Parse(Types[5]);
                        // HexToInt reads the field as hexadecimal and the result is cast to uint
                        // to fit the property. For example, the text 1A2B gives 0x1A2B, which
                        // Encoding writes back as 00001A2B.
                        ErrorCode = (uint)Types[6].HexToInt();
                        // The sub error code is read the same way from position 7, so a telegram
                        // needs at least eight fields to reach this line.
                        SubErrorCode = (uint)Types[7].HexToInt();
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 一级代码
                /// </summary>
                public uint ErrorCode { get; set; }
                /// <summary>
                /// 二级代码
                /// </summary>
                public uint SubErrorCode { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The builder receives a single Append, so the result equals the formatted
                    // string itself.
                    StringBuilder sb = new StringBuilder();
                    // Field order matches the parsing constructor. X8 pads each code to eight
                    // upper-case hex digits, so ErrorCode 0x1A2B becomes 00001A2B and every code
                    // has a fixed width.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6:X8}\t{7:X8}",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName, this.ModuleNo, this.ErrorCode, this.SubErrorCode));
                    // The text is complete at this point, with no trailing tab or carriage return.
                    // Any framing comes from the wrapping step.
                    string s = sb.ToString();
                    // The wrapped bytes are kept in SendByte as well as returned, so the last
                    // encoded frame stays on the object. Each call to Encoding rebuilds and
                    // replaces it.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 警报/警报停止应答
            /// CommandName:MC-ALARM-OFF-ACK
            /// CommandMode:4
            /// </summary>
            class MCALARMOFF_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Used to build an outgoing acknowledgement. Result defaults to false until it is
                /// set.
                /// </summary>
                public MCALARMOFF_ACK()
                {
                }
                /// <summary>
                /// Reads an acknowledgement whose first line holds name, sequence, result, machine
                /// and module at tab positions 0 to 4. Unlike the alarm itself, it carries no time,
                /// line name or codes.
                /// </summary>
                public MCALARMOFF_ACK(string str)
                {
                    // As in the alarm parser, the trim keeps a trailing line end out of the module
                    // field, which int.Parse would otherwise have to handle.
                    string telegram = str.Trim();
                    string[] strLin = telegram.Split('\r');
                    // Splitting is done on the first line only, so a multi-line telegram
                    // contributes just its header here.
                    string[] Types = strLin[0].Split('\t');
                    // The name check runs before any conversion, so a telegram for another command
                    // is not read with this five-field layout.
                    if (Types[0] != CommandName)
                    {
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // Sequence text must parse as an int; the same value is written back
                        // unchanged by Encoding.
                        SeqID = int.Parse(Types[1]);
                        // NXTHelper.ResultToBool turns the result text into a Boolean. Encoding
                        // writes it back with BoolToResult, so the two conversions must stay
                        // matched.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name sits at position 3 here, not 4 as in the alarm, because the
                        // acknowledgement has no time or line fields.
                        MachineName = (Types[3]);
                        // The last field read is at position 4, so the telegram needs at least
                        // five tab fields.
                        ModuleNo = int.Parse(Types[4]);
                    }
                }

                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                #endregion

                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The acknowledgement is built from the current values of SeqID, Result,
                    // MachineName and ModuleNo, whatever they hold at this call.
                    StringBuilder sb = new StringBuilder();
                    // This format writes five fields: name, sequence, result, machine and module.
                    sb.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                        CommandName, SeqID, Result.BoolToResult(), this.MachineName, this.ModuleNo
                        ));
                    // The text has no trailing separator; wrapping is left to CommandWarp.
                    string s = sb.ToString();
                    // As with the alarm message, the wrapped bytes replace SendByte before being
                    // returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 警报连线
            /// CommandName:MC-ALARM-ON
            /// CommandMode:5
            /// </summary>
            class MCALARMON : HostInterfaceCommand
            {
                /// <summary>
                /// Same role as the alarm-off default constructor: all properties start at their
                /// defaults and must be set before Encoding.
                /// </summary>
                public MCALARMON()
                {
                }
                /// <summary>
                /// Reads an alarm-on telegram using the same eight-field layout as the alarm-off
                /// message: time at 2, line at 3, machine at 4, module at 5 and two hex codes at 6
                /// and 7.
                /// </summary>
                public MCALARMON(string str)
                {
                    // Trimming keeps a trailing line end from reaching the hex code at position 7.
                    string telegram = str.Trim();
                    // Lines after the first are dropped.
                    string[] strLin = telegram.Split('\r');
                    // Only field 0 is checked before the remaining positions are read, so the rest
                    // of the layout is assumed rather than verified.
                    string[] Types = strLin[0].Split('\t');
                    // A mismatch leaves the object with default values and only a trace entry as
                    // evidence.
                    if (Types[0] != CommandName)
                    {
                        // The logged text includes CommandName so the expected command is visible
                        // in the trace.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // A non-numeric sequence throws here before any later field is touched, so
                        // a partly filled object is possible only when a later conversion fails.
                        SeqID = int.Parse(Types[1]);
                        // The time field is converted by the shared helper, and Encoding writes it
                        // back in fourteen-digit form.
                        Time = NXTHelper.DateTimePares(Types[2]);

                        // Names pass through unchanged.
                        LineName = (Types[3]);
                        MachineName = (Types[4]);
                        // Decimal integer text is required for the module number.
                        ModuleNo = int.Parse(Types[5]);
                        // The hex text of the code is converted and cast to uint; Encoding
                        // reverses this with X8.
                        ErrorCode = (uint)Types[6].HexToInt();
                        // The sub code takes the last of the eight positions.
                        SubErrorCode = (uint)Types[7].HexToInt();
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 一级代码
                /// </summary>
                public uint ErrorCode { get; set; }
                /// <summary>
                /// 二级代码
                /// </summary>
                public uint SubErrorCode { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Built the same way as the alarm-off encoding, from the properties as they
                    // stand at the call.
                    StringBuilder sb = new StringBuilder();
                    // The codes are written as eight hex digits and the time as fourteen digits,
                    // so ErrorCode 255 is written as 000000FF.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6:X8}\t{7:X8}",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName, this.ModuleNo, this.ErrorCode, this.SubErrorCode));
                    // No carriage return is appended, so the message is a single line.
                    string s = sb.ToString();
                    // The result is cached in SendByte and also returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 警报/警报连线应答
            /// CommandName:MC-ALARM-ON-ACK
            /// CommandMode:4
            /// </summary>
            class MCALARMON_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing acknowledgement for an alarm-on message. It starts with Result false
                /// and empty names.
                /// </summary>
                public MCALARMON_ACK()
                {
                }
                /// <summary>
                /// Reads name, sequence, result, machine and module from tab positions 0 to 4 of
                /// the first line, the same layout as the alarm-off acknowledgement.
                /// </summary>
                public MCALARMON_ACK(string str)
                {
                    // Surrounding whitespace is removed before splitting.
                    string telegram = str.Trim();
                    // Only the first line counts.
                    string[] strLin = telegram.Split('\r');
                    // Positions below assume exactly this five-field order; an extra field in
                    // between would shift every later value.
                    string[] Types = strLin[0].Split('\t');
                    // A telegram for another command is logged and left unread.
                    if (Types[0] != CommandName)
                    {
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // Sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // Result text goes through ResultToBool, the inverse of the BoolToResult
                        // used by Encoding.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name is taken as given.
                        MachineName = (Types[3]);
                        // int.Parse requires decimal text for the module number.
                        ModuleNo = int.Parse(Types[4]);
                    }
                }

                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                #endregion

                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The five fields follow the parse order, with Result converted back to text
                    // by BoolToResult.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                        CommandName, SeqID, Result.BoolToResult(), this.MachineName, this.ModuleNo
                        ));
                    // The single-line text is ready for wrapping.
                    string s = sb.ToString();
                    // Wrapping and caching match the other encoders.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 模组状态改变 
            /// CommandName:MC-STATE-CHANGE
            /// CommandMode:5
            /// </summary>
            class MCSTATECHANGE : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing state-change message. The two status strings are null until set, and
                /// they are written as empty slots.
                /// </summary>
                public MCSTATECHANGE()
                {
                }
                /// <summary>
                /// Reads a state-change telegram: time at 2, line at 3, machine at 4, module at 5,
                /// previous status at 6 and current status at 7.
                /// </summary>
                public MCSTATECHANGE(string str)
                {
                    // Trimming keeps a trailing line end out of CurrentStatus, the last field.
                    string telegram = str.Trim();
                    // Only the first carriage-return line is examined.
                    string[] strLin = telegram.Split('\r');
                    // Tab positions decide which value goes to which property.
                    string[] Types = strLin[0].Split('\t');
                    // If the name differs, nothing is parsed and a trace error is logged.
                    if (Types[0] != CommandName)
                    {
                        // The expected command name is part of the logged text.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence field at index 1 is read before the time field at index 2.
                        SeqID = int.Parse(Types[1]);
                        // Time conversion is delegated to the shared helper, as in the alarm
                        // messages.
                        Time = NXTHelper.DateTimePares(Types[2]);

                        // Line and machine names are copied as text.
                        LineName = (Types[3]);
                        MachineName = (Types[4]);
                        // Module must be decimal integer text.
                        ModuleNo = int.Parse(Types[5]);
                        // Both statuses are kept as the raw text received, with no mapping to a
                        // fixed set of values.
                        PreviousStatus = (Types[6]);
                        // Reading position 7 requires at least eight tab fields.
                        CurrentStatus = (Types[7]);
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 先前状态
                /// </summary>
                public string PreviousStatus { get; set; }
                /// <summary>
                /// 当前状态
                /// </summary>
                public string CurrentStatus { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The encoding mirrors the parse layout field for field.
                    StringBuilder sb = new StringBuilder();
                    // Statuses are written exactly as stored, so whatever text was parsed or
                    // assigned is sent back unchanged.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName, this.ModuleNo, this.PreviousStatus, this.CurrentStatus));
                    // The line is complete without a trailing separator.
                    string s = sb.ToString();
                    // The wrapped bytes are stored in SendByte before being returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 模组状态改变应答
            /// CommandName:MC-STATE-CHANGE-ACK
            /// CommandMode:4
            /// </summary>
            class MCSTATECHANGE_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing acknowledgement for a state change, with the same five-field shape as
                /// the alarm acknowledgements.
                /// </summary>
                public MCSTATECHANGE_ACK()
                {
                }
                /// <summary>
                /// Reads name, sequence, result, machine and module from tab positions 0 to 4.
                /// </summary>
                public MCSTATECHANGE_ACK(string str)
                {
                    // Whitespace around the telegram is removed before splitting.
                    string telegram = str.Trim();
                    // Later lines are ignored.
                    string[] strLin = telegram.Split('\r');
                    // The header fields are taken by position.
                    string[] Types = strLin[0].Split('\t');
                    // A mismatch only logs an error.
                    if (Types[0] != CommandName)
                    {
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // Sequence text must be an integer.
                        SeqID = int.Parse(Types[1]);
                        // The result text is converted with ResultToBool.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name is copied as text.
                        MachineName = (Types[3]);
                        // Module is the last field read, at position 4.
                        ModuleNo = int.Parse(Types[4]);
                    }
                }

                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                #endregion

                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Encodes the same five fields it parses.
                    StringBuilder sb = new StringBuilder();
                    // BoolToResult turns Result back into its text form.
                    sb.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                        CommandName, SeqID, Result.BoolToResult(), this.MachineName, this.ModuleNo
                        ));
                    // The finished text goes to the wrapper.
                    string s = sb.ToString();
                    // The framed bytes are cached in SendByte.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 吸嘴消耗信息
            /// MC-NOZZLE-USAGE
            /// 方向 设备-主机
            /// 事件 吸嘴使用信息的通知
            /// 备注
            /// 发送：制定生产线收料后
            /// CommandMode:5
            /// </summary>
            class NOZZLEUSAGE : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing nozzle usage message. NozzleUsageInfos starts as an empty list, never
                /// null, so records can be added right away.
                /// </summary>
                public NOZZLEUSAGE()
                {
                }
                public NOZZLEUSAGE(string str)
                {
                }
                #region
                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 吸嘴使用值
                /// </summary>
                public List<NozzleUsageInfo> NozzleUsageInfos { get; set; } = new List<NozzleUsageInfo>();
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The header holds six fields, name through module, with the time formatted as
                    // fourteen digits.
                    StringBuilder sb = new StringBuilder();
                    // The header ends at ModuleNo with no trailing tab, because the count appended
                    // next brings its own leading tab.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}",
                        CommandName, SeqID, Time, LineName, MachineName, ModuleNo));
                    // The record count closes the header line and is followed by '\r', so a reader
                    // knows how many record lines follow. With two records the text becomes
                    // header, tab, 2, '\r', record one, '\r', record two.
                    sb.Append(string.Format("\t{0}\r", NozzleUsageInfos.Count));

                    // Records are joined by '\r' with no trailing separator. With an empty list
                    // nothing is added, and the text ends in a tab, 0 and '\r'.
                    sb.Append(string.Join("\r", NozzleUsageInfos.Select(t => t.ToString())));
                    // Header and records now form one multi-line string.
                    string s = sb.ToString();
                    // The multi-line text is wrapped as a single command, and the result is stored
                    // in SendByte.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// One nozzle's usage line in the nozzle usage message. NOZZLEUSAGE.Encoding writes one
            /// ToString line per element of its list.
            /// </summary>
            class NozzleUsageInfo
            {
                /// <summary>
                /// 吸嘴号
                /// </summary>
                public string NozzleNo { get; set; }
                /// <summary>
                /// These identification fields are plain text and are written in declaration order
                /// after NozzleNo.
                /// </summary>
                public string NozzlePitNo { get; set; }
                public string NozzleID { get; set; }
                public string NozzleName { get; set; }
                public string NozzleSTID { get; set; }
                public string NozzleSTName { get; set; }
                /// <summary>
                /// 取料累计值
                /// </summary>
                public int PickupCount { get; set; }
                /// <summary>
                /// 抛料数
                /// </summary>
                public int ErrorNozzle { get; set; }
                /// <summary>
                /// 错拿数
                /// </summary>
                public int ErrorReject { get; set; }
                /// <summary>
                /// 识别抛料数
                /// </summary>
                public int RejectNozzle { get; set; }
                /// <summary>
                /// 震飞数
                /// </summary>
                public int DislodgeNozzle { get; set; }
                /// <summary>
                /// Rescan吸嘴数
                /// </summary>
                public int Rescancount { get; set; }
                /// <summary>
                /// 没拿料数
                /// </summary>
                public int NoPickup { get; set; }

                /// <summary>
                /// The order here is the order on the wire: six text identifiers, then seven
                /// counters, joined by twelve tabs. A null string renders as an empty field, so
                /// positions never shift.
                /// </summary>
                public override string ToString() => $"{NozzleNo}\t{NozzlePitNo}\t{NozzleID}\t{NozzleName}\t{NozzleSTID}\t{NozzleSTName}" +
                    $"\t{PickupCount}\t{ErrorNozzle}\t{ErrorReject}\t{RejectNozzle}\t{DislodgeNozzle}\t{Rescancount}\t{NoPickup}";

                /// <summary>
                /// All counters start at zero and all strings at null, which ToString writes as
                /// empty fields.
                /// </summary>
                public NozzleUsageInfo()
                {
                }
            }

            /// <summary>
            /// 吸嘴消耗信息
            /// MC-NOZZLE-USAGE-ACK
            /// 方向 设备-主机
            /// 事件 吸嘴使用信息的通知
            /// 备注
            /// 发送：制定生产线收料后
            /// CommandMode:5
            /// </summary>
            class NOZZLEUSAGE_ACK : HostInterfaceCommand
            {
                public List<NozzleUsageInfo> NozzleUsageInfos { get; set; } = new List<NozzleUsageInfo>();

                /// <summary>
                /// Outgoing nozzle usage acknowledgement; Result starts false.
                /// </summary>
                public NOZZLEUSAGE_ACK()
                {
                }

                /// <summary>
                /// Reads name, sequence, result, machine and module from tab positions 0 to 4 of
                /// the first line.
                /// </summary>
                public NOZZLEUSAGE_ACK(string str)
                {
                    // Trimmed so the module field has no trailing line end.
                    string telegram = str.Trim();
                    // Only the first line is parsed.
                    string[] strLin = telegram.Split('\r');
                    // Fields are taken by tab position.
                    string[] Types = strLin[0].Split('\t');
                    // A wrong command name leaves the object at its defaults and logs a trace
                    // error.
                    if (Types[0] != CommandName)
                    {
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // Result text is converted with ResultToBool.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name is copied unchanged.
                        MachineName = (Types[3]);
                        // The module number must be decimal text.
                        ModuleNo = int.Parse(Types[4]);
                    }
                }

                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                #endregion

                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Writes the same five fields that the constructor reads.
                    StringBuilder sb = new StringBuilder();
                    // The field order matches the parse order, with Result turned back into text.
                    sb.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}",
                        CommandName, SeqID, Result.BoolToResult(), this.MachineName, this.ModuleNo
                        ));
                    // The one-line text is passed on for wrapping.
                    string s = sb.ToString();
                    // The result is kept in SendByte and returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 料件供给要求
            /// CommandName:PARTS-SUPPLY
            /// CommandMode:5
            /// </summary>
            class PARTSSUPPLY : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing part supply request. Most fields are strings, so unset values are sent
                /// as empty slots.
                /// </summary>
                public PARTSSUPPLY()
                {
                }
                public PARTSSUPPLY(string str)
                {
                }

                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 机台号
                /// </summary>
                public string StageNo { get; set; }
                /// <summary>
                /// 轨道号
                /// </summary>
                public string GroupNo { get; set; }
                /// <summary>
                /// 料槽号
                /// </summary>
                public string SlotNo { get; set; }
                /// <summary>
                /// 下料槽号
                /// </summary>
                public string SubSlotNo { get; set; }
                /// <summary>
                /// 材料类型
                /// </summary>
                public string PartType { get; set; }
                /// <summary>
                /// 材料编号
                /// </summary>
                public string PartNo { get; set; }
                /// <summary>
                /// 料带ID
                /// </summary>
                public string ReelID { get; set; }
                /// <summary>
                /// 手动上料允许标示
                /// </summary>
                public string ManualPermission { get; set; }
                /// <summary>
                /// 补物许可标示
                /// </summary>
                public string VerifyType { get; set; }
                /// <summary>
                /// 所用Tray的数量
                /// </summary>
                public string TrayCount { get; set; }
                /// <summary>
                /// 补物Tray盘的X坐标
                /// </summary>
                public string TrayX { get; set; }
                /// <summary>
                /// 补物涂上Y坐标的。
                /// </summary>
                public string TrayY { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The text is built in two steps: a formatted header, then concatenated part
                    // and tray fields.
                    StringBuilder sb = new StringBuilder();
                    // The first call writes ten fields, name through SubSlotNo, and ends with a
                    // tab so the concatenation below continues the same line.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName
                        , this.ModuleNo, this.StageNo, this.GroupNo, this.SlotNo, this.SubSlotNo
                        ));
                    // The remaining fields are joined by plain concatenation. A null string adds
                    // nothing but its tabs remain, so each value still has its own slot: PartNo,
                    // ReelID, ManualPermission, VerifyType, TrayCount, TrayX, TrayY.
                    sb.Append(this.PartNo + "\t" + this.ReelID + "\t" + this.ManualPermission + "\t" + this.VerifyType + "\t" + this.TrayCount + "\t" + this.TrayX + "\t" + this.TrayY);
                    // The result is a single line without a trailing tab.
                    string s = sb.ToString();
                    // It is wrapped and stored in SendByte like the other messages.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 料件供给要求应答
            /// CommandName:PARTS-SUPPLY-ACK
            /// CommandMode:4
            /// </summary>
            class PARTSSUPPLY_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing supply acknowledgement. Result is false until assigned.
                /// </summary>
                public PARTSSUPPLY_ACK()
                {
                }
                public PARTSSUPPLY_ACK(string str)
                {
                }

                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// 机台号
                /// </summary>
                public string StageNo { get; set; }
                /// <summary>
                /// 轨道号
                /// </summary>
                public string GroupNo { get; set; }
                /// <summary>
                /// 料槽号
                /// </summary>
                public string SlotNo { get; set; }
                /// <summary>
                /// 下料槽号
                /// </summary>
                public string SubSlotNo { get; set; }
                /// <summary>
                /// 材料类型
                /// </summary>
                public string PartType { get; set; }
                /// <summary>
                /// 材料编号
                /// </summary>
                public string PartNo { get; set; }
                /// <summary>
                /// 料带ID
                /// </summary>
                public string ReelID { get; set; }
                /// <summary>
                /// 手动上料允许标示
                /// </summary>
                public string ManualPermission { get; set; }
                /// <summary>
                /// 补物许可标示
                /// </summary>
                public string VerifyType { get; set; }
                /// <summary>
                /// 所用Tray的数量
                /// </summary>
                public string TrayCount { get; set; }
                /// <summary>
                /// 补物Tray盘的X坐标
                /// </summary>
                public string TrayX { get; set; }
                /// <summary>
                /// 补物涂上Y坐标的。
                /// </summary>
                public string TrayY { get; set; }
                /// <summary>
                /// 设备状态
                /// </summary>
                public string DeviceStatus { get; set; }
                /// <summary>
                /// 代码
                /// </summary>
                public string ErrorCode { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Same two-step build as the supply request.
                    StringBuilder sb = new StringBuilder();
                    // The layout matches the request except that Result takes the time's place at
                    // position 2.
                    sb.Append(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t",
                        CommandName, SeqID, Result.BoolToResult(), this.LineName, this.MachineName
                        , this.ModuleNo, this.StageNo, this.GroupNo, this.SlotNo, this.SubSlotNo
                        ));
                    // DeviceStatus and ErrorCode follow TrayY at the end. Both are strings written
                    // as stored, so ErrorCode is not hex-formatted here, unlike the alarm codes.
                    sb.Append(this.PartNo + "\t" + this.ReelID + "\t" + this.ManualPermission + "\t" + this.VerifyType + "\t" + this.TrayCount + "\t" + this.TrayX + "\t" + this.TrayY + "\t" + this.DeviceStatus + "\t" + this.ErrorCode);
                    // The line is complete before wrapping.
                    string s = sb.ToString();
                    // The wrapped bytes replace SendByte.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 回收印刷电路板
            /// CommandName:PCB-CHECKOUT 
            /// CommandMode:5
            /// </summary>
            public class PCBCHECKOUT : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing board check-out; UsedComponents starts empty.
                /// </summary>
                public PCBCHECKOUT()
                {
                }
                /// <summary>
                /// Reads a check-out telegram with time at 2, line at 3, machine at 4, lane at 5,
                /// program at 6, panel at 7, remaining time at 8 and panel status at 9.
                /// </summary>
                public PCBCHECKOUT(string str)
                {
                    // Trimming removes a trailing line end from PanelStatus, the last field.
                    string telegram = str.Trim();
                    // Unlike the alarm messages, the whole trimmed telegram is split on tabs
                    // without first cutting at carriage returns, so a '\r' inside the text stays
                    // part of a field.
                    string[] Types = telegram.Split('\t');
                    // Field 0 must equal CommandName, or nothing else is read.
                    if (Types[0] != CommandName)
                    {
                        // The mismatch is only logged.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // Time is converted by the shared helper.
                        Time = NXTHelper.DateTimePares(Types[2]);
                        // Line, machine, lane, program and panel values are all kept as text, so
                        // LaneNo stays a string here.
                        LineName = Types[3];
                        MachineName = Types[4];
                        LaneNo = Types[5];
                        ProgramName = Types[6];
                        PanelID = Types[7];
                        // The remaining time must be integer text; per the property comment, -1
                        // and 0 carry special meanings, and int.Parse accepts them like any other
                        // number.
                        CriticalMslRemainingTime = int.Parse(Types[8]);
                        // Reading position 9 requires at least ten tab fields.
                        PanelStatus = Types[9];
                    }

                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                /// <summary>
                /// 将暴露的最大MSL机内检测的剩余时间
                /// 无限制的情况下 -1
                /// 过时 0
                /// 在它有意义值的情况下
                /// </summary>
                public int CriticalMslRemainingTime { get; set; }
                /// <summary>
                /// 心电图状态
                /// 正常 开"
                /// 检查致命错误 "ERR"
                /// </summary>
                public string PanelStatus { get; set; }
                public List<UsedComponent> UsedComponents { get; set; } = new List<UsedComponent>();
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {

                    // Only the header is built, in one format call.
                    StringBuilder sb = new StringBuilder();
                    // Nine fields are written, positions 0 to 8, ending with
                    // CriticalMslRemainingTime.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                        CommandName, SeqID, Time, LineName, MachineName, LaneNo, ProgramName, PanelID, CriticalMslRemainingTime));
                    // The text is a single line.
                    string s = sb.ToString();
                    // It is wrapped, cached in SendByte and returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// Per-slot usage record made of text identifiers and integer counters. It has no
            /// parsing or formatting of its own, so its values exist only as set in code.
            /// </summary>
            public class UsedComponent
            {
                /// <summary>
                /// 机台号
                /// </summary>
                public string StageNo { get; set; }
                /// <summary>
                /// 料槽号
                /// </summary>
                public string SlotNo { get; set; }
                /// <summary>
                /// 材料编号
                /// </summary>
                public string PartNo { get; set; }
                /// <summary>
                /// 料带ID
                /// </summary>
                public string ReelID { get; set; }
                /// <summary>
                /// 其他非关键材料识别表示Track No + "_" + Feeder No + "_" + Full No
                /// </summary>
                public string FeederID { get; set; }
                /// <summary>
                /// 贴装机拾取大小取料计数
                /// </summary>
                public int PickupCount { get; set; }
                /// <summary>
                /// 抛料数
                /// </summary>
                public int ErrorParts { get; set; }
                /// <summary>
                /// 错拿数
                /// </summary>
                public int RejectParts { get; set; }
                /// <summary>
                /// 震飞数
                /// </summary>
                public int DislodgedParts { get; set; }
                /// <summary>
                /// 没拿料数
                /// </summary>
                public int NoPickup { get; set; }

                /// <summary>
                /// Counters start at zero, strings at null.
                /// </summary>
                public UsedComponent()
                {
                }
            }

            /// <summary>
            /// 回收印刷电路板II
            /// CommandName:PCB-CHECKOUT-II 
            /// CommandMode:5
            /// </summary>
            public class PCBCHECKOUTII : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing check-out II message; UsedComponents starts empty.
                /// </summary>
                public PCBCHECKOUTII()
                {
                }
                /// <summary>
                /// Uses the same ten-field layout as PCBCHECKOUT: time at 2 through panel status at
                /// 9.
                /// </summary>
                public PCBCHECKOUTII(string str)
                {
                    // The trim protects the last field from a trailing line end.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs, with no line cut.
                    string[] Types = telegram.Split('\t');
                    // A name mismatch stops parsing.
                    if (Types[0] != CommandName)
                    {
                        // Only a trace error records the mismatch.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence is parsed as an int.
                        SeqID = int.Parse(Types[1]);
                        // Time is converted by NXTHelper.
                        Time = NXTHelper.DateTimePares(Types[2]);
                        // The identifiers are copied as text.
                        LineName = Types[3];
                        MachineName = Types[4];
                        LaneNo = Types[5];
                        ProgramName = Types[6];
                        PanelID = Types[7];
                        // Integer text is required; -1 and 0 are accepted as numbers like any
                        // other value.
                        CriticalMslRemainingTime = int.Parse(Types[8]);
                        // Position 9 is the last field read.
                        PanelStatus = Types[9];
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                /// <summary>
                /// 将暴露的最大MSL机内检测的剩余时间
                /// 无限制的情况下 -1
                /// 过时 0
                /// 在它有意义值的情况下
                /// </summary>
                public int CriticalMslRemainingTime { get; set; }
                /// <summary>
                /// 心电图状态
                /// 正常 开"
                /// 检查致命错误 "ERR"
                /// </summary>
                public string PanelStatus { get; set; }
                /// <summary>
                /// 贴装明细
                /// </summary>
                public List<UsedComponentII> UsedComponents { get; set; } = new List<UsedComponentII>();
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Only the header is encoded.
                    StringBuilder sb = new StringBuilder();
                    // Nine fields are written in parse order, up to the remaining time.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                        CommandName, SeqID, Time, LineName, MachineName, LaneNo, ProgramName, PanelID, CriticalMslRemainingTime));
                    // The text is complete before wrapping.
                    string s = sb.ToString();
                    // The bytes are stored in SendByte and returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// Per-placement record for check-out II. Identifiers are strings and the status, block
            /// and reference values are integers.
            /// </summary>
            public class UsedComponentII
            {
                /// <summary>
                /// 贴装机按照顺序填上贴付工位和缓冲的ID
                /// </summary>
                public string SequenceNo { get; set; }
                /// <summary>
                /// 机器模块的ID
                /// </summary>
                public string ModuleNo { get; set; }
                /// <summary>
                /// 给料台部的ID
                /// </summary>
                public string StageNo { get; set; }
                /// <summary>
                /// 供料器的缓冲ID
                /// </summary>
                public string SlotNo { get; set; }
                /// <summary>
                /// 材料编码
                /// </summary>
                public string PartNo { get; set; }
                /// <summary>
                /// 材料载体ID。tape 档身—— TAP: QFP 档身
                /// </summary>
                public string ReelID { get; set; }
                /// <summary>
                /// 感应首标识子
                /// 设备ID和供给部ID，槽ID用 "_" 区分开
                /// </summary>
                public string FeederID { get; set; }
                /// <summary>
                /// 贴装机拾取时带按大小的拾取计数
                /// </summary>
                public int PickupStatus { get; set; }
                /// <summary>
                /// 识别block数
                /// </summary>
                public int BlickNo { get; set; }
                /// <summary>
                /// 按照FI参照点取号
                /// </summary>
                public int Reference { get; set; }

                /// <summary>
                /// All values start at their defaults.
                /// </summary>
                public UsedComponentII()
                {
                }
            }

            /// <summary>
            /// 回收印刷电路板III
            /// CommandName:PCB-CHECKOUT-III 
            /// CommandMode:5
            /// </summary>
            public class PCBCHECKOUTIII : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing check-out III message.
                /// </summary>
                public PCBCHECKOUTIII()
                {
                }
                /// <summary>
                /// Parses the same ten positions as the other check-out variants; only the
                /// component record type differs.
                /// </summary>
                public PCBCHECKOUTIII(string str)
                {
                    // Trailing whitespace is removed before splitting.
                    string telegram = str.Trim();
                    // Tabs split the whole telegram.
                    string[] Types = telegram.Split('\t');
                    // The command name is checked first.
                    if (Types[0] != CommandName)
                    {
                        // On a mismatch, the properties stay at their defaults.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be an integer.
                        SeqID = int.Parse(Types[1]);
                        // Time conversion uses the shared helper.
                        Time = NXTHelper.DateTimePares(Types[2]);
                        // The names and IDs are copied as text.
                        LineName = Types[3];
                        MachineName = Types[4];
                        LaneNo = Types[5];
                        ProgramName = Types[6];
                        PanelID = Types[7];
                        // The remaining time is parsed with int.Parse.
                        CriticalMslRemainingTime = int.Parse(Types[8]);
                        // The panel status comes from the tenth field.
                        PanelStatus = Types[9];
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                /// <summary>
                /// 将暴露的最大MSL机内检测的剩余时间
                /// 无限制的情况下 -1
                /// 过时 0
                /// 在它有意义值的情况下
                /// </summary>
                public int CriticalMslRemainingTime { get; set; }
                /// <summary>
                /// 心电图状态
                /// 正常 开"
                /// 检查致命错误 "ERR"
                /// </summary>
                public string PanelStatus { get; set; }
                /// <summary>
                /// 贴装明细
                /// </summary>
                public List<UsedComponentIII> UsedComponents { get; set; } = new List<UsedComponentIII>();
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Only the header fields are encoded.
                    StringBuilder sb = new StringBuilder();
                    // Same nine-field layout as the other check-out encoders.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                        CommandName, SeqID, Time, LineName, MachineName, LaneNo, ProgramName, PanelID, CriticalMslRemainingTime));
                    // The text is a single line.
                    string s = sb.ToString();
                    // It is wrapped and cached in SendByte.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// Per-placement record for check-out III, with the same fields as UsedComponentII plus
            /// four extra text fields.
            /// </summary>
            public class UsedComponentIII
            {
                /// <summary>
                /// 通过贴装机来决定贴装工位和缓冲器标识子
                /// </summary>
                public string SequenceNo { get; set; }
                /// <summary>
                /// 机器模块标识子
                /// </summary>
                public string ModuleNo { get; set; }
                /// <summary>
                /// 取料机标识子
                /// </summary>
                public string StageNo { get; set; }
                /// <summary>
                /// 供料器缓冲器标识子
                /// </summary>
                public string SlotNo { get; set; }
                /// <summary>
                /// 材料编码
                /// </summary>
                public string PartNo { get; set; }
                /// <summary>
                /// 材料载体标识子 Tape—— TAP:QFP —— MGZ
                /// </summary>
                public string ReelID { get; set; }
                /// <summary>
                /// 原始照相机识别标识子
                /// 设备标识子和取料机标识子，缓冲器标识子为 "_" 用划分
                /// </summary>
                public string FeederID { get; set; }
                /// <summary>
                /// 贴装机拾取大小按拾取数
                /// </summary>
                public int PickupStatus { get; set; }
                /// <summary>
                /// 识别block的数
                /// </summary>
                public int BlockNo { get; set; }
                /// <summary>
                /// 原始摄像点号
                /// </summary>
                public int Reference { get; set; }
                /// <summary>
                /// These four text fields have no comments, and the code gives them no special
                /// handling.
                /// </summary>
                public string Vendor { get; set; }
                public string LotNo { get; set; }
                public string DateCode { get; set; }
                public string Lightingclass { get; set; }

                /// <summary>
                /// Every field starts at its default.
                /// </summary>
                public UsedComponentIII()
                {
                }
            }

            /// <summary>
            /// 回收印刷电路板III应答
            /// CommandName:PCB-CHECKOUT-III-ACK
            /// CommandMode:4
            /// </summary>
            class PCBCHECKOUTIII_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Check-out III acknowledgement with default values.
                /// </summary>
                public PCBCHECKOUTIII_ACK()
                {
                }
                /// <summary>
                /// Reads name, sequence, result, machine, lane, program and panel from tab
                /// positions 0 to 6; all but SeqID and Result stay as text.
                /// </summary>
                public PCBCHECKOUTIII_ACK(string str)
                {
                    // Trimming keeps a line end out of PanelID, the last field.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // Nothing is read unless field 0 matches.
                    if (Types[0] != CommandName)
                    {
                        // A mismatch is logged as a trace error.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // Result is converted with ResultToBool.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name comes from position 3, since the acknowledgement has no
                        // time or line fields.
                        MachineName = Types[3];
                        LaneNo = Types[4];
                        ProgramName = Types[5];
                        // Position 6 is the last field read, so at least seven fields are needed.
                        PanelID = Types[6];
                    }
                }
                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                #endregion
            }

            /// <summary>
            /// 回收印刷电路板II应答
            /// CommandName:PCB-CHECKOUT-II-ACK
            /// CommandMode:4
            /// </summary>
            class PCBCHECKOUTII_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Check-out II acknowledgement with default values.
                /// </summary>
                public PCBCHECKOUTII_ACK()
                {
                }
                /// <summary>
                /// Reads the same seven positions as the check-out III acknowledgement.
                /// </summary>
                public PCBCHECKOUTII_ACK(string str)
                {
                    // The input is trimmed before splitting.
                    string telegram = str.Trim();
                    // It is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // The command name is checked before anything else is read.
                    if (Types[0] != CommandName)
                    {
                        // A mismatch is only logged.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence is parsed as an int.
                        SeqID = int.Parse(Types[1]);
                        // Result is converted through ResultToBool.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Identifiers are copied as text.
                        MachineName = Types[3];
                        LaneNo = Types[4];
                        ProgramName = Types[5];
                        // PanelID is the final field.
                        PanelID = Types[6];
                    }
                }
                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                #endregion

            }

            /// <summary>
            /// 回收印刷电路板应答
            /// CommandName:PCB-CHECKOUT-ACK
            /// CommandMode:4
            /// </summary>
            class PCBCHECKOUT_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Check-out acknowledgement with default values.
                /// </summary>
                public PCBCHECKOUT_ACK()
                {
                }
                /// <summary>
                /// Reads name, sequence, result, machine, lane, program and panel from positions 0
                /// to 6.
                /// </summary>
                public PCBCHECKOUT_ACK(string str)
                {
                    // Trimmed to protect the last field.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // A name mismatch stops parsing.
                    if (Types[0] != CommandName)
                    {
                        // The failure is recorded only in the trace.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must parse as an int.
                        SeqID = int.Parse(Types[1]);
                        // The result text becomes a Boolean.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name is taken from position 3.
                        MachineName = Types[3];
                        LaneNo = Types[4];
                        ProgramName = Types[5];
                        // Panel ID is the last field read.
                        PanelID = Types[6];
                    }
                }
                #region

                /// <summary>
                /// 要求结果。
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程打印电路板名
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                #endregion

            }

            /// <summary>
            /// 印刷电路板收入
            /// CommandName:PCB-CHECK-IN 
            /// CommandMode:5
            /// </summary>
            public class PCBCHECNIN : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing board check-in message.
                /// </summary>
                public PCBCHECNIN()
                {
                }
                /// <summary>
                /// Reads a check-in telegram. It has the check-out layout without the panel status,
                /// so the last field read is the remaining time at position 8.
                /// </summary>
                public PCBCHECNIN(string str)
                {
                    // Trimming keeps a line end out of the remaining-time field, which int.Parse
                    // would otherwise receive.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // The command name must match before fields are read.
                    if (Types[0] != CommandName)
                    {
                        // A mismatch is logged and leaves the defaults in place.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // The shared helper converts the time.
                        Time = NXTHelper.DateTimePares(Types[2]);
                        // The names and IDs are copied as text.
                        LineName = Types[3];
                        MachineName = Types[4];
                        LaneNo = Types[5];
                        ProgramName = Types[6];
                        PanelID = Types[7];
                        // Reading position 8 requires at least nine fields.
                        CriticalMslRemainingTime = int.Parse(Types[8]);
                    }
                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程进入技术名称
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                /// <summary>
                /// 将暴露的最大MSL机内检测的剩余时间
                /// </summary>
                public int CriticalMslRemainingTime { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // The check-in text is built in one format call.
                    StringBuilder sb = new StringBuilder();
                    // The nine fields written match parse positions 0 to 8 exactly, so a parsed
                    // check-in encodes back to the same field order.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName, this.LaneNo, this.ProgramName, this.PanelID, this.CriticalMslRemainingTime));
                    // The result is a single line.
                    string s = sb.ToString();
                    // It is wrapped, cached and returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }

            /// <summary>
            /// 印刷电路板收入应答
            /// CommandName:PCB-CHECK-IN-ACK
            /// CommandMode:4
            /// </summary>
            class PCBCHECNIN_ACK : HostInterfaceCommand
            {
                /// <summary>
                /// Check-in acknowledgement with default values.
                /// </summary>
                public PCBCHECNIN_ACK()
                {
                }
                /// <summary>
                /// Reads name, sequence, result, machine, lane, program and panel from positions 0
                /// to 6.
                /// </summary>
                public PCBCHECNIN_ACK(string str)
                {
                    // Trimmed so the panel ID carries no line end.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // Nothing is read unless field 0 matches.
                    if (Types[0] != CommandName)
                    {
                        // A mismatch is only logged.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be integer text.
                        SeqID = int.Parse(Types[1]);
                        // Result is converted through ResultToBool.
                        Result = NXTHelper.ResultToBool(Types[2]);

                        // Machine name sits at position 3.
                        MachineName = Types[3];
                        LaneNo = Types[4];
                        ProgramName = Types[5];
                        // Panel ID is the last of the seven positions.
                        PanelID = Types[6];
                    }
                }
                #region

                /// <summary>
                /// 要求结果
                /// 正确：命令未出现任何问题
                /// 错误：命令出现某些问题（例如，由于主机未准备好或e-CIM、参数上传超时（COMPO-PARAM-UPLOAD-END-ACK）或组件验证（PCB-CHECK-IN）期间出错）
                /// </summary>
                public Boolean Result { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 线路号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作编程进入技术名称
                /// </summary>
                public string ProgramName { get; set; }
                /// <summary>
                /// 印刷电路板Identifier
                /// </summary>
                public string PanelID { get; set; }
                #endregion
            }

            /// <summary>
            /// 操作程序变更
            /// CommandName:PG-CHANGE 
            /// CommandMode:5
            /// </summary>
            class PGCHANGE : HostInterfaceCommand
            {
                /// <summary>
                /// Outgoing program-change message.
                /// </summary>
                public PGCHANGE()
                {
                }
                /// <summary>
                /// Reads a program change with time at 2, line at 3, machine at 4, module at 5,
                /// lane at 6 and program name at 7.
                /// </summary>
                public PGCHANGE(string str)
                {
                    // Trimming keeps a trailing line end out of ProgramName.
                    string telegram = str.Trim();
                    // The whole telegram is split on tabs.
                    string[] Types = telegram.Split('\t');
                    // The name check comes before any conversion.
                    if (Types[0] != CommandName)
                    {
                        // A mismatch only produces a trace error.
                        ScadaExtersion.PrintTraceError("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                    }
                    else
                    {
                        // The sequence must be an integer.
                        SeqID = int.Parse(Types[1]);
                        // Time is converted by NXTHelper.
                        Time = NXTHelper.DateTimePares(Types[2]);
                        // Line and machine names are copied as text.
                        LineName = Types[3];
                        MachineName = Types[4];
                        // The module is parsed as an integer, while the lane is kept as text.
                        ModuleNo = int.Parse(Types[5]);
                        LaneNo = Types[6];
                        // Position 7 is the last field read, so at least eight fields are needed.
                        ProgramName = Types[7];
                    }

                }
                #region

                /// <summary>
                /// 时间
                /// </summary>
                public DateTime Time { get; set; }
                /// <summary>
                /// 生产线
                /// </summary>
                public string LineName { get; set; }
                /// <summary>
                /// 设备名称
                /// </summary>
                public string MachineName { get; set; }
                /// <summary>
                /// 模组序号。
                /// "1"～"80"
                /// </summary>
                public int ModuleNo { get; set; }
                /// <summary>
                /// LANE号。
                /// "1"或"2"
                /// </summary>
                public string LaneNo { get; set; }
                /// <summary>
                /// 操作程序名称
                /// </summary>
                public string ProgramName { get; set; }
                #endregion
                /// <summary>
                /// 编码
                /// </summary>
                /// <returns></returns>
                public override List<byte> Encoding()
                {
                    // Eight fields are written in the same order the constructor reads them.
                    StringBuilder sb = new StringBuilder();
                    // The time here is written as yyyyMMddHHmmss, like the other messages.
                    sb.Append(string.Format("{0}\t{1}\t{2:yyyyMMddHHmmss}\t{3}\t{4}\t{5}\t{6}\t{7}",
                        CommandName, SeqID, this.Time, this.LineName, this.MachineName, this.ModuleNo, this.LaneNo, this.ProgramName));
                    // The text is a single line.
                    string s = sb.ToString();
                    // It is wrapped, stored in SendByte and returned.
                    this.SendByte = NXTHelper.CommandWarp(s);
                    return this.SendByte;
                }
            }
        }
    }
}
