/*
 * Drives an Allen-Bradley Logix controller over CIP. The constructor registers one RegArea per CIP
 * data type, and reads map each returned item's data type name to one of those areas through
 * regAreaDic. ReadNReg does the handshake, builds a CIPCmd from the tag text through CreateCmd and
 * stamps it with the session and connection IDs. It then sends the command through SendCmd and
 * turns each returned tag into RegInfo entries, one per array element. SendCmd locks the shared
 * Comm and frames the reply from a 24-byte header, while GetRegsRange packs monitored registers
 * into batches whose estimated request size stays under 600.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SCADA.Drive.CIP;
using System.Text.RegularExpressions;
using System.Text;

namespace SCADA.Drive.AllenBradley
{
    /// <summary>
    /// ABCIP
    /// </summary>
    /// <example>
    /// 初始化
    /// <code>
    /// Logix5000 logix = new Logix5000(SCADADemo.App24.App.UDP, 0);
    /// </code>
    /// 读取数据
    /// <code>
    /// var ret = logix.ReadNReg("D1_Data_V[0]");
    /// Console.WriteLine(ret.Data);
    /// string dint = ret.Find("D1_Data_V[0]").ToString();
    /// </code>
    /// 写入数据
    /// <code>
    /// var retWrite = logix.WriteReg("D1_Data_V[0]", 10);
    /// Console.WriteLine(retWrite.IsSueecc);
    /// </code>
    /// 监控数据
    /// <code>
    /// logix.Monitor.ChangHanlder = (oldReg, newReg) => {
    ///            Console.WriteLine($"{oldReg.RegName} :: {oldReg.RegValue}=>{newReg.RegValue}"); };
    /// logix.Monitor.StartCommond("D1_Data_V[0]");
    /// </code>
    /// </example>
    [DisplayName("Logix5000")]
    [Description("AB Logix5000 系列 驱动  默认为TCP通信端口:44818")]
    [DefaultCommWay(typeof(TcpComm), Port = 44818, CanShare = false)]
    public class Logix5000 : BaseCIP
    {
        /// <summary>
        /// Lookup from area name, which is a CipDataType name, to its RegArea, built once at the
        /// end of the constructor; ReadNReg indexes it with each returned item's CipDataType, so a
        /// type name with no area here raises KeyNotFoundException.
        /// </summary>
        Dictionary<string, RegArea> regAreaDic = null;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="addr"></param>
        public Logix5000(IComm comm, int addr) : base(comm, addr)
        {
            // Each area is named after a CipDataType value so that a response item's type name
            // maps straight to it; every area declares the same nominal range of 0 to 255.
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Bool.ToString(),
                AreaDescription = "bool寄存器",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) })
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Byte.ToString(),
                AreaDescription = $"{CipDataType.Byte.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutByte,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Short.ToString(),
                AreaDescription = $"{CipDataType.Short.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Int.ToString(),
                AreaDescription = $"{CipDataType.Int.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Long.ToString(),
                AreaDescription = $"{CipDataType.Long.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutLong,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.UShort.ToString(),
                AreaDescription = $"{CipDataType.UShort.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.UInt.ToString(),
                AreaDescription = $"{CipDataType.UInt.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.ULong.ToString(),
                AreaDescription = $"{CipDataType.ULong.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutLong,
                RegDataType = RegDataType.Byte,
                AddressType = AddressType.OCT,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            // Float, Double and String set only name, description, width and range, so RegDataType
            // and AddressType keep their defaults.
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Float.ToString(),
                AreaDescription = $"{CipDataType.Float.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutInt32,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.Double.ToString(),
                AreaDescription = $"{CipDataType.Double.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutLong,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = CipDataType.String.ToString(),
                AreaDescription = $"{CipDataType.String.ToString()}寄存器",
                AddressWidth = AddressWidth.AddressLayoutLong,
                RegRanges = new List<RegRange>(new[] { new RegRange(0, 255) }),
            });
            // ToDictionary throws on a duplicate AreaName, so each CipDataType may be registered
            // only once.
            regAreaDic = RegAreas.ToDictionary(t => t.AreaName, t => t);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="addr"></param>
        public Logix5000(IComm comm, string addr):this(comm,0) { }

        /// <summary>
        /// 读取多个寄存器
        /// </summary>
        /// <param name="regNameRange">格式:寄存器名【寄存器数组名的数量】 如 D1_Data_V0[10]”，读1个变量这 D1_Data_V0[10]</param>
        /// <returns></returns> 
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // Returns null rather than an empty dictionary when the session cannot be set up, so
            // callers must tell the two apart.
            if (Handshake() == false) return null;
            var cmd = (CIPCmd)CreateCmd(regNameRange, DataDirect.Read);
            // The session and connection IDs obtained by Handshake must be on the command before
            // SendCmd encodes it.
            cmd.SessionID = SessionID;
            cmd.ConnectionID = ConnectedID;
            var msg = (CIPMessage)SendCmd(cmd);
            var regs = new Dictionary<string, RegInfo>();

            // On a send failure ErrorMsg is set and an empty dictionary is returned; otherwise
            // item i of MessageItems answers tag i, and msg.Tags is the list SendCmd copied from
            // cmd.Tags.
            if (msg.ErrorMsg == null)
            {
                //解析
                for (var i = 0; i < cmd.Tags.Count; i++)
                {
                    if (msg.Tags[i].IsArray)
                    {
                        // Each array element becomes its own register named with its absolute
                        // index: StartAddress 10 and ReadLength 3 give Tag[10], Tag[11] and
                        // Tag[12], read from offsets 0, 1 and 2 of the item's value lists.
                        for (var j = msg.Tags[i].StartAddress; j < msg.Tags[i].StartAddress + msg.Tags[i].ReadLength; j++)
                        {
                            var index = j - msg.Tags[i].StartAddress;
                            var r = new RegInfo(this, msg.Tags[i].TagName + $"[{j}]", regAreaDic[msg.MessageItems[i].CipDataType.ToString()], 0);
                            // Each value list is checked against the offset, so a shorter reply
                            // leaves that element's field unset instead of throwing.
                            if (msg.MessageItems[i].Data.Count > index)
                            {
                                r.Value = msg.MessageItems[i].Data[index];
                            }
                            if (msg.MessageItems[i].Int32.Count > index)
                            {
                                r.Int32 = msg.MessageItems[i].Int32[index];
                            }
                            if (msg.MessageItems[i].Int64.Count > index)
                            {
                                r.Int64 = msg.MessageItems[i].Int64[index];
                            }
                            // Registers from GetRegistersByRangeName carry a blank area; once the
                            // reply shows the data type, the monitored entry's area is replaced by
                            // the matching registered area.
                            if (ListenReg.TryGetValue(r.RegName, out var lr) && lr.RegArea.AreaName == null)
                            {
                                lr.RegArea = RegAreas.FirstOrDefault(t => t.AreaName == msg.MessageItems[i].CipDataType.ToString());
                            }
                            // The item holds one String for the whole tag, so every element
                            // receives the same StringValue.
                            r.StringValue = msg.MessageItems[i].String;
                            // Add throws if two requested tags produce the same register name.
                            regs.Add(r.RegName, r);
                        }
                    }
                    else
                    {
                        // A scalar tag keeps its plain name and takes the first element of each
                        // value list.
                        var r = new RegInfo(this, msg.Tags[i].TagName, regAreaDic[msg.MessageItems[i].CipDataType.ToString()], 0);
                        if (msg.MessageItems[i].Data.Count > 0)
                        {
                            r.Value = msg.MessageItems[i].Data[0];
                        }
                        if (msg.MessageItems[i].Int32.Count > 0)
                        {
                            r.Int32 = msg.MessageItems[i].Int32[0];
                        }
                        if (msg.MessageItems[i].Int64.Count > 0)
                        {
                            r.Int64 = msg.MessageItems[i].Int64[0];
                        }
                        if (ListenReg.TryGetValue(r.RegName, out var lr) && lr.RegArea.AreaName == null)
                        {
                            lr.RegArea = RegAreas.FirstOrDefault(t => t.AreaName == msg.MessageItems[i].CipDataType.ToString());
                        }
                        r.StringValue = msg.MessageItems[i].String;
                        regs.Add(r.RegName, r);
                    }
                }
            }
            return regs;
        }

        /// <summary>
        /// 构造读写命令
        /// </summary>
        /// <param name="tagName">tag名称</param>
        /// <param name="dataDirect">读写方式</param>
        public BaseCmd CreateCmd(string tagName, DataDirect dataDirect = DataDirect.Read)
        {
            // Only the tag text, direction and a length of 1 are set here; ReadNReg adds the
            // session fields afterwards.
            CIPCmd cmd = new CIPCmd()
            {
                TagName = tagName,
                DataDirect = dataDirect,
                DataLength = 1
            };
            return cmd;
        }

        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Null or empty input yields no registers; otherwise the whole text, brackets
            // included, becomes one register with an empty RegArea that ReadNReg fills in for
            // monitored names.
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            return new Dictionary<string, RegInfo>() { { regNameRange, new RegInfo(this, regNameRange, new RegArea(), 0) } };
        }

        /// <summary>
        /// 发送命令（无关闭通讯连接功能，请自行关闭。否则将一直占用控制器的连接数）
        /// </summary>
        /// <param name="cmd">命令</param> 
        /// <returns></returns> 
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // The reply message is created first so every failure path can return it with ErrorMsg
            // set instead of throwing.
            var message = new CIPMessage(this, cmd.RegArea);
            if (Comm != null)
            {
                // Locking Comm keeps one request and its reply from interleaving with other
                // callers on the same connection.
                lock (Comm)
                {
                    try
                    {
                        // The reader first takes 24 header bytes, then asks ComputeLengthFromData
                        // how many more bytes follow, using the Length field of the parsed
                        // CIPHeader.
                        var res = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength)
                        {
                            Length = 24,
                            ComputeLengthFromData = (data) =>
                            {
                                CIPHeader pdu = new CIPHeader(data.ToList());
                                return (int)pdu.Length;
                            }
                        });
                        // Anything shorter than a full header counts as failure; through the
                        // null-conditional, a null reply fails too, since null >= 24 is false.
                        if (res?.Count >= 24)
                        {
                            // The request's tags travel with the message so ReadNReg can pair each
                            // returned item with the tag that asked for it.
                            message.Tags = ((CIPCmd)cmd).Tags;
                            message.MessageBody = res.ToList();
                            return message;
                        }
                        else
                        {
                            message.ErrorMsg = $"{GetType()}头部长度不到46 字节";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the transport or header parsing are caught, logged and
                        // reported through ErrorMsg.
                        Log?.Error(ex);
                        message.ErrorMsg = ex.Message;
                    }
                }
            }
            else
            {
                message.ErrorMsg = $"Comm is Null";
            }
            return message;
        }

        /// <summary>
        /// 读取多个寄存器
        /// </summary>
        /// <param name="regName">寄存器名 格式:寄存器名【寄存器数组名的数量】 如 D1_Data_V0[10]”，读1个变量这 D1_Data_V0[10]</param> 
        /// <param name="length">读取长度</param>
        /// <returns></returns> 
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // length is not used; the read covers whatever regName itself names.
            return ReadNReg(regName);
        }

        protected override List<ListenPackage> GetRegsRange(Dictionary<string, RegInfo> regs)
        {
            var ret = new List<ListenPackage>();

            // Registers are grouped by name with one trailing index removed, so D1_Data_V[0] and
            // D1_Data_V[5] share the key D1_Data_V, while A[1][2] groups under A[1].
            var group = regs.Values.ToLookup((t) =>
              {
                  return Regex.Replace(t.RegName, @"\[\d{1,}\]$", "");
              });
            // Running byte estimate of the current request, starting from a fixed base of 116.
            int maxLength = 116;//CIP固定长度0000到0116
            var nowPack = new ListenPackage
            {
                Regs = new List<RegInfo>(),
            };
            for (var i = 0; i < group.Count; i++)
            {

                var key = group.ElementAt(i).Key;
                // The name length is padded to an even count, so a nine-character key costs 10.
                var dataTypeLength = key.Length + key.Length % 2;
                // A new package starts when adding this group would bring the estimate to 600 or
                // more. Each group costs 2 + padded name + 4 + 2, which is 18 for nine-character
                // keys, so one package holds 26 of them: after 26 groups the estimate is 116 + 468
                // = 584, and the next would reach 602.
                if (maxLength + 2 + dataTypeLength + 4 + 2 >= 600)
                {
                    // The trailing separator is removed only when a package is closed.
                    nowPack.StartReg = nowPack.StartReg.Trim(';');
                    ret.Add(nowPack);
                    maxLength = 116;
                    nowPack = new ListenPackage
                    {
                        Regs = new List<RegInfo>(),
                    };
                }
                // ReadLength counts the tag groups in the package, not their elements.
                nowPack.ReadLength += 1;
                nowPack.Regs.AddRange(group[key]);

                // A group whose first register has no index is listed by its bare name, as in
                // Motor;.
                if (key == group[key].FirstOrDefault().RegName)
                {
                    nowPack.StartReg = nowPack.StartReg + key + ";";
                }
                else
                {
                    // An indexed group becomes a range from its lowest to its highest index, so
                    // D1_Data_V[3] and D1_Data_V[7] give D1_Data_V(3,7); every name must leave
                    // only digits once the key is removed and the brackets trimmed, or int.Parse
                    // throws.
                    IEnumerable<int> IntegerCollection = group[key].Select(t => t.RegName.Replace(key, "").Trim('[').Trim(']'))
                        .Select(t => int.Parse(t));
                    nowPack.StartReg += $"{key}({IntegerCollection.Min()},{IntegerCollection.Max()});";
                }
                //NAME(2)+ DATATypLen(lenth)+length+nameNLen(nameleng)+readLen(2)
                maxLength += 2 + dataTypeLength + 4 + 2;
            }
            // The package still being filled was never added inside the loop, so it is appended
            // here with its separator trimmed.
            if (ret.LastOrDefault() != nowPack)
            {
                nowPack.StartReg = nowPack.StartReg.Trim(';');
                ret.Add(nowPack);
            }
            return ret;
        }
    }
}
