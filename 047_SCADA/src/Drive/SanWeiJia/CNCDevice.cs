using Newtonsoft.Json;
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace SCADA.Drive.SanWeiJia
{
    public class CNCCmd : BaseCmd
    {
        /// <summary>
        /// 组
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public int Addr { get; set; }

        /// <summary>
        /// The request is plain ASCII "Group,Type,Addr", or "Type,Addr" when the group is empty.
        /// For example, X3 becomes "5,0,3".
        /// </summary>
        public override List<byte> Encoding()
        {
            string cmd = "";

            if (string.IsNullOrEmpty(Group))
            {
                cmd = $"{Type},{Addr}";
            }
            else
            {
                cmd = $"{Group},{Type},{Addr}";
            }

            this.SendByte = System.Text.Encoding.ASCII.GetBytes(cmd).ToList();
            return SendByte;
        }
    }

    /// <summary>
    /// 三维家驱动器
    /// </summary>
    [DisplayName("三维家驱动器")]
    [Description("三维家驱动器通信")]
    [DefaultCommWay(typeof(TcpComm), Port = 10000)]
    public class CNCDevice : BaseProtocol
    {

        /// <summary>
        /// Maps a parameter index from 1 to 11 to the device address sent in a type-3 read. Any
        /// other index throws KeyNotFoundException in ReadNReg.
        /// </summary>
        static Dictionary<int, int> paraAddressDic = new Dictionary<int, int>()
        {
             { 1, 8257538},
             { 2, 8257543},
             { 3, 8257548},
             { 4, 8257553},
             { 5, 8257558},
             { 6, 8257563},
             { 7, 8257568},
             { 8, 8257573},
             { 9, 17956879},
             { 10, 17956880},
             { 11, 17956881}
        };

        public CNCDevice(Comm.IComm comm, string address)
            : this(comm, int.Parse(address))
        {
        }
        public CNCDevice(Comm.IComm commWay, int addr) : base(commWay, addr)
        {
            //(X):输入光电开关信号(X0~X25）
            RegAreas.Add(new RegArea()
            {
                AreaName = "X",
                AreaDescription = "输入继电器(X)",
                RegDataType = RegDataType.Bit,
                AddressWidth = AddressWidth.AddressLayoutBit,
                OnceReadCnt = 1,
                RegSample = "X1",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //(Y):输出光电开关信号(Y0~ Y25)
            RegAreas.Add(new RegArea()
            {
                AreaName = "Y",
                AreaDescription = "输出继电器(Y)",
                RegDataType = RegDataType.Bit,
                AddressWidth = AddressWidth.AddressLayoutBit,
                OnceReadCnt = 1,
                RegSample = "Y0",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //读取机种标志 MODEL
            RegAreas.Add(new RegArea()
            {
                AreaName = "MODEL",
                AreaDescription = "MODEL",
                RegDataType = RegDataType.Word,
                AddressWidth = AddressWidth.AddressLayoutInt32,
                OnceReadCnt = 1,
                RegSample = "MODEL",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //报警内容读取 ALARM
            RegAreas.Add(new RegArea()
            {
                AreaName = "ALARM",
                AreaDescription = "ALARM",
                RegDataType = RegDataType.Word,
                AddressWidth = AddressWidth.AddressLayoutInt32,
                OnceReadCnt = 1,
                RegSample = "ALARM",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //读取急停状态 EMG 
            RegAreas.Add(new RegArea()
            {
                AreaName = "EMG",
                AreaDescription = "EMG",
                RegDataType = RegDataType.Word,
                AddressWidth = AddressWidth.AddressLayoutInt32,
                OnceReadCnt = 1,
                RegSample = "EMG",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //读取参数设置值(PARAM)
            RegAreas.Add(new RegArea()
            {
                AreaName = "PARAM",
                AreaDescription = "PARAM",
                RegDataType = RegDataType.Word,
                AddressWidth = AddressWidth.AddressLayoutInt32,
                OnceReadCnt = 1,
                RegSample = "PARAM",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
            //气缸伺服电机(SERVO) 
            RegAreas.Add(new RegArea()
            {
                AreaName = "SERVO",
                AreaDescription = "SERVO",
                RegDataType = RegDataType.Word,
                AddressWidth = AddressWidth.AddressLayoutInt32,
                OnceReadCnt = 1,
                RegSample = "SERVO",
                RegRanges = new List<RegRange>() { new RegRange(0, 25) },
            });
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            string area = TagExtersion.AreaParse(regNameRange);
            RegRange rr = TagExtersion.RangeParse(regNameRange, AddressType.DEC);

            Dictionary<string, RegInfo> regs = new Dictionary<string, RegInfo>();
            var cmd = new CNCCmd();
            // Only the range minimum is used, so a read of X, Y or PARAM returns a single
            // register.
            if (area == "X" || area == "Y" || area == "PARAM")
            {
                if (area == "PARAM")
                {
                    cmd.Group = "";
                    cmd.Type = "3";
                    cmd.Addr = paraAddressDic[rr.Min];
                }
                else
                {
                    cmd.Group = "5";
                    if (area == "X")
                    {
                        cmd.Type = "0";
                    }
                    else if (area == "Y")
                    {
                        cmd.Type = "1";
                    }
                    cmd.Addr = rr.Min;
                }

            }
            else if (area == "MODEL")
            {
                cmd.Group = "";
                cmd.Type = "1";
                cmd.Addr = 1;

            }
            else if (area == "ALARM")
            {
                cmd.Group = "";
                cmd.Type = "1";
                cmd.Addr = 4;
            }
            else if (area == "EMG")
            {
                cmd.Group = "";
                cmd.Type = "1";
                cmd.Addr = 8;
            }
            else if (area == "SERVO")
            {
            }

            string result = this.ReadValue(cmd);
            if (string.IsNullOrEmpty(result) == false)
            {
                if (area == "X" || area == "Y")
                {
                    var key = $"{area}{rr.Min}";
                    // The device reports bits as text: exactly "false" maps to 0, and any other
                    // non-empty reply maps to 1.
                    regs[key] = new RegInfo(this, key) { Value = result == "false" ? 0 : 1 };
                }
                else if (area == "PARAM")
                {
                    var key = $"{area}{rr.Min}";
                    regs[key] = new RegInfo(this, key) { StringValue = result };
                }
                else if (area == "SERVO")
                {
                    // SERVO keys use octal numbering to match the OCT parse in
                    // GetRegistersByRangeName. The value stays 0 and is not taken from the reply.
                    var key = area + Convert.ToString(rr.Min, 8);
                    regs.Add(key, new RegInfo(this, key, 0));
                }
                else
                {
                    // MODEL, ALARM and EMG are single registers keyed by area name alone, and they
                    // hold the raw reply text.
                    regs[$"{area}"] = new RegInfo(this, $"{area}") { StringValue = result };
                }
            }
            return regs;
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return false;
        }

        private string ReadValue(BaseCmd cmd)
        {
            lock (this.Comm)
            {
                // Replies end with "%%". Access is locked so that one request's reply is not read
                // by another caller.
                var readResult = this.Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x25, 0x25 } });
                if (readResult == null) return null;

                var result = readResult.ListToString();

                // Drops the first two and last two characters of the reply and removes the commas.
                // A reply shorter than four characters throws here.
                return result.Substring(2, result.Length - 4).Replace(",", "");
            }
        }



        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return null;
        }
        /// <summary>
        /// 这里重写是给通用变量生成一个对象使用。
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            Dictionary<string, RegInfo> regs = new Dictionary<string, RegInfo>();
            if (string.IsNullOrEmpty(regNameRange)) return regs;
            // Input is upper-cased first so the area name comparisons below match lower-case tag
            // names.
            regNameRange = regNameRange.ToUpper();
            var regArea = GetRegArea(regNameRange);
            if (regArea.AreaName == "X"
                || regArea.AreaName == "Y"
                || regArea.AreaName == "PARAM")
            {
                return base.GetRegistersByRangeName(regNameRange);
            }
            else
            {
                if (regArea.AreaName == "SERVO")
                {
                    RegRange rr = TagExtersion.RangeParse(regNameRange, AddressType.OCT);
                    // The bounds are inclusive, so "SERVO0-7" yields eight keys, SERVO0 through
                    // SERVO7.
                    for (int i = rr.Min; i < (rr.Max + 1); i++)
                    {
                        var key = regArea.AreaName + Convert.ToString(i, 8);
                        regs.Add(key, new RegInfo(this, key, 0));
                    }
                }
                else if (regArea.AreaName == "MODEL")
                {
                    regs.Add(regArea.AreaName, new RegInfo(this, regArea.AreaName, 0));
                }
                else if (regArea.AreaName == "ALARM")
                {
                    regs.Add(regArea.AreaName, new RegInfo(this, regArea.AreaName, 0));
                }
                else if (regArea.AreaName == "EMG")
                {
                    regs.Add(regArea.AreaName, new RegInfo(this, regArea.AreaName, 0));
                }
            }



            return regs;
        }

    }
}
