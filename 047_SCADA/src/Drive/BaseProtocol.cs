/*
 * Provides the shared read, scan and write logic for register-based device protocols, leaving
 * subclasses to supply the range read ReadNReg(string) and SendCmd. OnBeforeScan expands the
 * requested names into ListenReg and groups them with GetRegsRange into ListenPackage windows by
 * parent area, Extend value and address. It stores these in ListenRanges, which OnScan walks on
 * each cycle, so OnBeforeScan has to run first. Each package is read in one ReadNReg(start,
 * length) call, and UpdatePackage copies the returned values into the package's registers,
 * deriving bit children and multi-register strings from their parent registers. ReadMulReg uses
 * the same grouping for one-off reads, and the GetWriteByte overloads turn user input into
 * register values by undoing scale and offset and applying the configured byte order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using System.ComponentModel.DataAnnotations;
using SCADA.Comm;
using SCADA.Drive;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Threading;
using System.Collections;

namespace SCADA.Drive
{
    /// <summary>
    /// DisplayColumn from DataAnnotations names TargetDevice as the member to show when an instance
    /// is displayed.
    /// </summary>
    [DisplayColumn("TargetDevice")]
    public abstract class BaseProtocol : RealDevcie
    {
        /// <summary>
        /// 读取多个寄存器
        /// </summary>
        /// <param name="regNameRange">寄存器名字范围，格式可以为1,2,3；两边相加的起始地址；2~10，从2读到10的寄存器数据</param>
        /// <returns></returns>
        public abstract Dictionary<string, RegInfo> ReadNReg(string regNameRange);

        /// <summary>
        /// Implemented per protocol to send one command and return the device reply; SendWriteCmd
        /// reads the reply's ErrorMsg directly, so the reply must not be null.
        /// </summary>
        protected abstract BaseMessage SendCmd(BaseCmd cmd);

        /// <summary>
        /// Number of read packages built by the last OnBeforeScan; before ListenRanges is set it
        /// reports 1. OnBeforeScan raises PropertyChanged for it after rebuilding.
        /// </summary>
        public int PackageCount
        {
            get { return ListenRanges == null ? 1 : ListenRanges.Count; }
        }

        /// <summary>
        /// Loads annotations from every Annotation element below node. Missing text attributes
        /// become empty strings, and a missing or empty Scale becomes 1 and Offset 0. A non-numeric
        /// Scale or Offset makes double.Parse throw FormatException, and parsing follows the
        /// current culture's number format.
        /// </summary>
        [Obsolete]
        public void SetRegAnnotation(XElement node)
        {
            if (node != null)
            {
                List<XElement> xmlNodes = node.Descendants("Annotation").ToList();
                foreach (var t in xmlNodes)
                {
                    var annotation = new RegAnnotation
                    {
                        RegName = t.Attribute("RegName") != null ? t.Attribute("RegName").Value : "",
                        Annotation = t.Attribute("Annotation") != null ? t.Attribute("Annotation").Value : "",
                        Variable = t.Attribute("Variable") != null ? t.Attribute("Variable").Value : "",
                        Scale =
                            t.Attribute("Scale") != null && t.Attribute("Scale").Value.Length > 0
                                ? double.Parse(t.Attribute("Scale").Value)
                                : 1,
                        Offset =
                            t.Attribute("Offset") != null && t.Attribute("Offset").Value.Length > 0
                                ? double.Parse(t.Attribute("Offset").Value)
                                : 0,
                        Unit = t.Attribute("Unit") != null ? t.Attribute("Unit").Value : "",
                    };
                    // Only the first annotation for a register name is kept and later duplicates
                    // are dropped without notice; the same holds for variable names below.
                    if (!RegAnnotations.ContainsKey(annotation.RegName))
                    {
                        RegAnnotations.Add(annotation.RegName, annotation);
                    }
                    if (!VariableInfos.ContainsKey(annotation.Variable))
                    {
                        VariableInfos.Add(annotation.Variable, annotation);
                    }
                }
            }
        }


        /// <summary>
        /// 系统支持的寄存器范围说明
        /// </summary>
        public string RangeDesc { get { return string.Join("\r\n", RegAreas?.Select(t => t.AreaName + ":(" + t.AreaDescription)); } }

        private Dictionary<string, RegInfo> realScanReg { get; set; } = new Dictionary<string, RegInfo>();

        /// <summary>
        /// Per-area map from address to listened register, rebuilt by OnBeforeScan. When several
        /// ListenReg entries share an area and address, as a register and its variable alias do,
        /// only the first is stored.
        /// </summary>
        private Dictionary<RegArea, Dictionary<int, RegInfo>> ListeRegAreaGroup = new Dictionary<RegArea, Dictionary<int, RegInfo>>();

        /// <summary>
        /// Time of the last heartbeat write; OnScan writes the heartbeat register again only after
        /// more than 3 seconds have passed.
        /// </summary>
        private DateTime lastJumpHeart { get; set; } = DateTime.UtcNow;
        /// <summary>
        /// Counts heartbeat writes: even counts reset the heartbeat bit and odd counts set it, so
        /// the bit toggles.
        /// </summary>
        private int JumpIndex { get; set; } = 0;
        /// <summary>
        /// Lookup of RegAreas by AreaName, built on the first GetRegArea or GetRegAreas call and
        /// reused afterwards; later changes to RegAreas are not seen until this field is set back
        /// to null.
        /// </summary>
        protected ILookup<string, RegArea> RegAreasDic = null;

        #region 构造函数
        protected BaseProtocol() : base()
        {
        }
        protected BaseProtocol(IComm commWay, int address) : this()
        {
            Comm = commWay;
            DeviceAddress = address;
        }
        /// <summary>
        /// A non-numeric address string leaves TryParse at 0, so the device address becomes 0
        /// instead of throwing.
        /// </summary>
        protected BaseProtocol(IComm commWay, string address) : this()
        {
            Comm = commWay;
            int add;
            int.TryParse(address, out add);
            DeviceAddress = add;
        }
        #endregion

        /// <summary>
        /// Resolves a register or variable name to its RegArea. A variable name from VariableInfos
        /// is first replaced by its register name, then AreaParse extracts the area name. When only
        /// one area carries that name it is returned. When several do, as with a bit area and a
        /// word area sharing a name, a name containing '.' picks the first Bit area and any other
        /// name the first non-Bit area.
        /// </summary>
        public override RegArea GetRegArea(string regName)
        {
            if (VariableInfos.ContainsKey(regName))
            {
                regName = VariableInfos[regName].RegName;
            }
            var regAreaName = AreaParse(regName);
            if (RegAreasDic == null)
            {
                RegAreasDic = RegAreas.ToLookup(t => t.AreaName, t => t);
            }
            if (RegAreasDic.Contains(regAreaName))
            {
                if (RegAreasDic[regAreaName].Count() == 1)
                {
                    return RegAreasDic[regAreaName].FirstOrDefault();
                }
                else
                {
                    RegArea regArea = null;
                    if (regName.Contains("."))
                    {
                        regArea = RegAreasDic[regAreaName].Where(t => t.RegDataType == RegDataType.Bit).FirstOrDefault();
                    }
                    else
                    {
                        regArea = RegAreasDic[regAreaName].Where(t => t.RegDataType != RegDataType.Bit).FirstOrDefault();
                    }

                    if (regAreaName != null)
                    {
                        return regArea;
                    }
                }
            }
            // Names whose area is not in RegAreas end here with a NullReferenceException carrying
            // the type, area and register names, so callers must catch it rather than test for
            // null.
            throw new NullReferenceException(string.Format("{0}  {1}:{2} 指定的区域不存在", GetType(), regAreaName, regName));
        }
        /// <summary>
        /// Unlike GetRegArea, this uses the whole name, after variable mapping, as the area name
        /// without AreaParse, and returns every area registered under it. An unknown name throws
        /// NullReferenceException.
        /// </summary>
        internal virtual IEnumerable<RegArea> GetRegAreas(string regName)
        {
            RegAnnotation regAnnotation = null;
            if (VariableInfos.TryGetValue(regName, out regAnnotation))
            {
                regName = regAnnotation.RegName;
            }
            if (RegAreasDic == null)
            {
                RegAreasDic = RegAreas.ToLookup(t => t.AreaName, t => t);
            }
            if (RegAreasDic.Contains(regName))
            {
                var regArea = RegAreasDic[regName].FirstOrDefault();
                if (regArea != null)
                {
                    return RegAreasDic[regName];
                }
            }
            throw new NullReferenceException(string.Format("{0}  {1} 指定的区域不存在", GetType(), regName));
        }

        public virtual Dictionary<string, RegInfo> ReadMulReg(string regNames)
        {
            // Splits the names with RegGroupSplit and reads them as one batch through the overload
            // below.
            return ReadMulReg(RegGroupSplit(regNames));
        }

        /// <summary>
        /// One-off batch read: it expands each name with GetRegisters, groups the registers into
        /// packages with GetRegsRange, reads each package with one ReadNReg call and applies the
        /// values with UpdatePackage.
        /// </summary>
        public virtual Dictionary<string, RegInfo> ReadMulReg(IEnumerable<string> regNames)
        {
            Dictionary<string, RegInfo> regs = new Dictionary<string, RegInfo>();
            foreach (var t in regNames)
            {
                if (!string.IsNullOrEmpty(t))
                {
                    var tmpRegs = GetRegisters(t);
                    foreach (var reg in tmpRegs)
                    {
                        // Indexer assignment keeps one RegInfo per key, so a register named twice,
                        // or reached through two ranges, is read once and the later entry wins.
                        regs[reg.Key] = reg.Value;
                    }
                }
            }
            var packgs = GetRegsRange(regs);
            Dictionary<string, RegInfo> tmpReadReg = new Dictionary<string, RegInfo>();
            foreach (var item in packgs)
            {
                var data = ReadNReg(item.StartReg, item.ReadLength);
                // A package that returns fewer values than ReadLength counts as failed: its
                // registers are marked Bad and the whole call returns null, while packages read
                // before it keep their new values.
                if (data == null || data.Count < item.ReadLength)
                {
                    item.Regs.ForEach(t => t.State = RegState.Bad);
                    return null;
                }
                UpdatePackage(item, data);
            }

            // The result holds each package's Regs, including parent registers added for bit
            // children, but not the ChildRegs themselves; Dictionary.Add throws ArgumentException
            // if a name occurs twice across packages.
            packgs.ForEach(t =>
            {
                t.Regs.ForEach(p =>
                {
                    tmpReadReg.Add(p.RegName, p);
                });
            });
            return tmpReadReg;

        }

        /// <summary>
        /// Copies freshly read values into a package's Regs and ChildRegs. Each register finds its
        /// value through its parent register's name in regInfos, so a register whose parent is
        /// absent from the read data is left untouched. Bit children are cut out of the parent
        /// value, strings are assembled from raw bytes, and every other register receives the
        /// parent's RegInfo through UpdateReg.
        /// </summary>
        private void UpdatePackage(ListenPackage item, Dictionary<string, RegInfo> regInfos)
        {
            List<List<RegInfo>> regArray = new List<List<RegInfo>>() { item.Regs, item.ChildRegs };
            // One timestamp is shared by every register updated in this pass.
            var now = DateTime.Now;
            foreach (var regItem in regArray)
            {
                if (regItem == null || regItem.Count <= 0)
                {
                    continue;
                }
                foreach (var reg in regItem)
                {
                    RegInfo parentRegInfo = null;
                    if (regInfos.TryGetValue(reg.ParentReg.RegName, out parentRegInfo))
                    {

                        // A Bit-area register whose name differs from its parent's is a single bit
                        // inside a wider parent register.
                        if (reg.ParentReg.RegName != reg.RegName && reg.RegArea.RegDataType == RegDataType.Bit)
                        {
                            // The shift takes the numeric value of the parent area's RegDataType
                            // as its bit count. Example: with a value of 16 and bit address 35 the
                            // shift is 35 % 16 = 3, and the AND with 1 below yields bit 3 of the
                            // parent.
                            var ayicyValue = parentRegInfo.Value.Value >> (reg.Address % (int)reg.RegArea.ParentRegArea.RegDataType);
                            // A new RegInfo carries the extracted bit, so the parent entry in
                            // regInfos is not altered for this child.
                            var and = new RegInfo(reg.Protocol, reg.RegName, reg.RegArea, reg.Address)
                            {
                                Value = ayicyValue & 1,
                                LastUpdateTime = now,
                            };
                            UpdateReg(and, reg);
                        }
                        else
                        {
                            var baseRegInfo = parentRegInfo;
                            // A string whose StringLength in bytes, times 8, exceeds the register
                            // width in bits spans several read entries. The code finds the
                            // parent's position in regInfos.Values and reads onward, so it relies
                            // on the read data listing registers in address order starting from
                            // the parent.
                            if (reg.Comment.ViewType == RegViewType.String && reg.Comment.StringLength * 8 > (int)reg.RegArea.AddressWidth)
                            {
                                var infos = regInfos.Values.ToList();
                                int index = infos.IndexOf(baseRegInfo);
                                // For S7_1200 DTL values the concatenated OriginalBytes of the
                                // parent and the 11 entries after it are used. Bytes 0 and 1 form
                                // the year, high byte first; bytes 2, 3, 5, 6 and 7 give month,
                                // day, hour, minute and second; and bytes 8 to 11, reversed and
                                // read as UInt32 then divided by 1,000,000, give milliseconds.
                                // Out-of-range fields make the DateTime constructor throw
                                // ArgumentOutOfRangeException.
                                if (GetType().Name == "S7_1200" && reg.RegArea.AreaName == "DTL")
                                {
                                    List<byte> allBytes = new List<byte>();
                                    for (int i = 0; i < 12; i++)
                                    {
                                        allBytes.AddRange(infos[index + i].OriginalBytes);
                                    }
                                    var time = new DateTime((allBytes[0] << 8) + allBytes[1], allBytes[2], allBytes[3], allBytes[5], allBytes[6], allBytes[7], (int)(BitConverter.ToUInt32(allBytes.Skip(8).Reverse().ToArray(), 0) / 1000000d));
                                    reg.StringValue = time.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                }
                                else
                                {
                                    // The register count for the string is StringLength divided by
                                    // the package area's bytes per register, rounded up. Example:
                                    // 10 bytes in 16-bit registers gives ceil(10 / 2) = 5 entries.
                                    var tmpLength = (int)item.RegArea.AddressWidth / 8;
                                    var strCount = Math.Ceiling(reg.Comment.StringLength.Value * 1d / tmpLength);
                                    // For S7_1200 the parent entry is stepped over and the next
                                    // entry's value replaces the computed count.
                                    if (GetType().Name == "S7_1200")
                                    {
                                        ++index;
                                        strCount = infos[index].Value.Value;
                                        ++index;// 跳过长度值
                                    }
                                    List<byte> allBytes = new List<byte>();
                                    // Math.Min stops at the end of the read data when the string
                                    // would run past the last returned entry.
                                    for (int i = 0; i < Math.Min(strCount, infos.Count - index); i++)
                                    {
                                        var tmpBytes = infos[index + i].OriginalBytes.ToList();

                                        // Each register's bytes end up reversed when exactly one
                                        // of two conditions holds: a nonzero ByteSequence differs
                                        // from the area's TowByteSeq, or the area is AB. Example:
                                        // an AB area with ByteSequence 0 reverses once, while an
                                        // AB area with a different nonzero ByteSequence reverses
                                        // twice and keeps the original order.
                                        if (reg.Comment.ByteSequence != 0)
                                        {
                                            if (reg.Comment.ByteSequence != (int)reg.RegArea.TowByteSeq)
                                            {
                                                tmpBytes.Reverse();
                                            }
                                        }
                                        if (reg.RegArea.TowByteSeq == TowByteSeq.AB)
                                        {
                                            tmpBytes.Reverse();
                                            allBytes.AddRange(tmpBytes);
                                        }
                                        else
                                        {
                                            allBytes.AddRange(tmpBytes);
                                        }
                                    }
                                    // Decoding uses the register's own encoding and trims NUL
                                    // padding from both ends.
                                    var encoding = reg.GetEncoding();
                                    if (encoding == Encoding.Unicode)
                                    {
                                        reg.StringValue = reg.GetEncoding().GetString(allBytes.ToArray())?.Trim('\0');
                                    }
                                    else
                                    {
                                        reg.StringValue = reg.GetEncoding().GetString(allBytes.ToArray())?.Trim('\0');
                                    }
                                }
                            }
                            else if (reg.Comment.ViewType == RegViewType.String)
                            {
                                // A string that fits in one register is decoded straight from the
                                // parent's OriginalBytes, without trimming NUL bytes, and takes
                                // over the parent's ASCII flag.
                                reg.ASCII = baseRegInfo.ASCII;
                                reg.StringValue = reg.GetEncoding().GetString(baseRegInfo.OriginalBytes);
                            }
                            // The parent's timestamp is refreshed before the copy, so the target
                            // register receives the new update time.
                            baseRegInfo.LastUpdateTime = now;
                            UpdateReg(baseRegInfo, reg);
                        }
                    }
                }
            }
        }

        public override Dictionary<string, RegInfo> ReadMulReg(params string[] regNames)
        {
            // The params overload forwards to the list-based batch read.
            return ReadMulReg(regNames.ToList());
        }
        protected void UpdateReg(RegInfo src, RegInfo dts)
        {
            dts.Copy(src);
        }

        /// <summary>
        /// Groups registers into read packages. Registers are bucketed by parent area plus Extend
        /// value, which Tuple compares by value, and sorted by parent address. Each register is
        /// placed in the first package of the same area and Extend whose window can still hold it;
        /// otherwise a new package starts at its parent register.
        /// </summary>
        protected override List<ListenPackage> GetRegsRange(Dictionary<string, RegInfo> regs)
        {
            var regGroup = regs.Values.ToLookup(t => new Tuple<RegArea, object>(t.RegArea.ParentRegArea, t.Extend));
            List<ListenPackage> packgs = new List<ListenPackage>();
            foreach (var item in regGroup)
            {
                var tmp = item.OrderBy(t => t.ParentReg.Address).ToList();
                foreach (var reg in tmp)
                {
                    ListenPackage itemq = null;
                    var regItem = reg;
                    // lastLen is the number of addresses the register occupies; bit-width areas
                    // and view types not listed below count as 1.
                    int lastLen = 1;
                    if ((int)regItem.ParentReg.RegArea.AddressWidth >= 8)
                    {
                        if (regItem.ParentReg.Comment.ViewType == RegViewType.String)
                        {
                            // Example: a 20-byte string in 16-bit registers covers 20 / 2 = 10
                            // addresses; an odd trailing byte takes one more address.
                            lastLen = (int)Math.Ceiling(regItem.Comment.StringLength.Value * 1d / ((int)regItem.ParentReg.RegArea.AddressWidth / 8));
                        }
                        else if (regItem.ParentReg.Comment.ViewType == RegViewType.Double ||
                            regItem.Comment.ViewType == RegViewType.Long ||
                            regItem.Comment.ViewType == RegViewType.ULong)
                        {
                            // Example: a 64-bit value in 16-bit registers covers 8 / 2 = 4
                            // addresses.
                            lastLen = 8 / ((int)regItem.ParentReg.RegArea.AddressWidth / 8);
                        }
                        else if (regItem.ParentReg.Comment.ViewType == RegViewType.Float ||
                           regItem.Comment.ViewType == RegViewType.Int32 ||
                            regItem.Comment.ViewType == RegViewType.UInt32)
                        {
                            // Example: a 32-bit value in 16-bit registers spans 4 / 2 = 2
                            // addresses.
                            lastLen = 4 / ((int)regItem.ParentReg.RegArea.AddressWidth / 8);
                        }
                        else if (regItem.ParentReg.Comment.ViewType == RegViewType.Short || regItem.Comment.ViewType == RegViewType.UShort)
                        {
                            // Integer division: a 16-bit value in 16-bit registers spans 2 / 2 = 1
                            // address.
                            lastLen = 2 / ((int)regItem.ParentReg.RegArea.AddressWidth / 8);
                        }
                    }

                    // A package may span at most OnceReadCnt addresses from its first register to
                    // the end of this one, and the gap after the package's last register may be at
                    // most a third of that. Example: with OnceReadCnt 120, a 2-address float at
                    // 118 still joins a package starting at 0 because 118 <= 120 - 2. A register
                    // at 55 after one at 10 starts a new package because 45 > 40.
                    int maxLength = reg.RegArea.ParentRegArea.OnceReadCnt;
                    int maxSpaceLength = reg.RegArea.ParentRegArea.OnceReadCnt / 3;
                    // Extend values match when both are null or when the package's first Extend
                    // equals this one's; FirstOrDefault takes the earliest matching package.
                    itemq = packgs.Where(t => t.RegArea == reg.RegArea.ParentRegArea
                    && (t.Regs.First().Extend == null && reg.Extend == null || t.Regs.First().Extend?.Equals(reg.Extend) == true)
                    && reg.ParentReg.Address - t.Regs.First().ParentReg.Address <=
                      maxLength - lastLen
                    && reg.ParentReg.Address - t.Regs.Last().ParentReg.Address <= maxSpaceLength)
                    .FirstOrDefault();
                    if (itemq == null)
                    {
                        // A new package starts at this register's parent, so bit children are read
                        // through their containing register.
                        itemq = new ListenPackage()
                        {
                            StartReg = reg.ParentReg.RegName,
                            RegArea = reg.RegArea.ParentRegArea,
                            ContinuousNG = 0,
                            Regs = new List<RegInfo>(),
                            ChildRegs = new List<RegInfo>()
                        };
                        packgs.Add(itemq);
                    }
                    // A register in its parent's own area is read directly. Any other, such as a
                    // bit inside a word, goes to ChildRegs, and its parent register is added to
                    // Regs once, so the word is read and UpdatePackage can derive the child from
                    // it.
                    if (reg.RegArea.AreaName == reg.RegArea.ParentRegArea.AreaName)
                    {
                        itemq.Regs.Add(reg);
                    }
                    else
                    {
                        // 如果父级寄存器不存在，则添加进去
                        if (!itemq.Regs.Exists(t => t.RegName == reg.ParentReg.RegName))
                        {
                            itemq.Regs.Add(reg.ParentReg);
                        }
                        itemq.ChildRegs.Add(reg);
                    }
                    // ReadLength is recomputed after every add as the last Regs entry's parent
                    // address plus this register's span minus the first entry's parent address.
                    // Example: first at 0 and a float at 118 give 118 + 2 - 0 = 120.
                    itemq.ReadLength =
                        itemq.Regs.Last().ParentReg.Address + lastLen - (itemq.Regs.First().ParentReg.Address);
                }
            }
            return packgs;
        }

        /// <summary>
        /// Rebuilds the listen set before scanning. Each requested name is expanded with
        /// GetRegisters and registered through AddVarToListenReg, and every register name and
        /// variable name met along the way is recorded as one to keep.
        /// </summary>
        public override bool OnBeforeScan(List<string> regNames)
        {
            var allRegNames = new Dictionary<string, string>();
            foreach (var t in regNames)
            {
                if (!string.IsNullOrEmpty(t))
                {
                    var tmpRegs = GetRegisters(t);
                    foreach (var reg in tmpRegs)
                    {
                        AddVarToListenReg(reg.Key, reg.Value);
                        allRegNames[reg.Value.RegName] = reg.Value.RegName;
                        if (reg.Value.Comment.Variable != null)
                        {
                            allRegNames[reg.Value.Comment.Variable] = reg.Value.Comment.Variable;
                        }
                    }
                }
            }


            // Variable aliases point at the same RegInfo as their register. An alias is added only
            // when its register is listened and the alias name is not already a key.
            foreach (var t in VariableInfos)
            {
                RegInfo baseInfo = null;
                if (!ListenReg.ContainsKey(t.Key) && ListenReg.TryGetValue(t.Value.RegName, out baseInfo))
                {
                    ListenReg.Add(t.Key, baseInfo);
                }
            }

            // Entries whose key was not met in this call are removed, so a repeated call replaces
            // the listen set rather than extending it.
            var needRemove = ListenReg.Where(x => !allRegNames.ContainsKey(x.Key)).ToList();
            foreach (var item in needRemove)
            {
                RemoveListenReg(item.Key);
            }

            // Only entries keyed by their own RegName go into packaging, so a register reachable
            // through an alias is read once.
            ListenRanges =
                GetRegsRange(ListenReg.Where(t => t.Key == t.Value.RegName).ToDictionary(t => t.Key, t => t.Value));
            OnPropertyChanged("PackageCount");
            var regAreaGroup = ListenReg.Values.ToLookup(t => t.RegArea, t => new KeyValuePair<int, RegInfo>(t.Address, t));
            // The area map is cleared and rebuilt from scratch on every call.
            ListeRegAreaGroup.Clear();

            foreach (var item in regAreaGroup)
            {
                var itemsdf = new Dictionary<int, RegInfo>();
                foreach (var regs in item)
                {
                    if (!itemsdf.ContainsKey(regs.Key))
                    {
                        itemsdf.Add(regs.Key, regs.Value);
                    }
                }
                ListeRegAreaGroup.Add(item.Key, itemsdf);
            }

            return true;
        }

        /// <summary>
        /// Read packages that OnScan enumerates directly; OnBeforeScan builds them, so it has to
        /// run before the first scan.
        /// </summary>
        protected List<ListenPackage> ListenRanges { get; set; }

        /// <summary>
        /// One scan cycle. With a Good connection it reads every package in turn, updates
        /// registers, tracks failure counters and toggles the heartbeat, returning true only when
        /// every package's IsGood is set. Otherwise it only advances the failure counters and
        /// returns false.
        /// </summary>
        protected override bool OnScan()
        {
            {
                if (Comm?.State == CommWayState.Good)
                {
                    foreach (var regItem in ListenRanges)
                    {
                        bool isGood = false;

                        // The Stopwatch puts each package's read and update time into ScanPeriod,
                        // whether the read succeeds or throws.
                        Stopwatch stopwatch = new Stopwatch();

                        stopwatch.Start();
                        regItem.LastScanTime = DateTime.Now;
                        try
                        {
                            if (!string.IsNullOrEmpty(regItem.StartReg))
                            {
                                var data = ReadNReg(regItem.StartReg, regItem.ReadLength);
                                // If scanning was stopped or the connection disposed while
                                // ReadNReg ran, the cycle ends at once with true and later
                                // packages are not read.
                                if (!IsBeginScan || Comm.IsDisposed)
                                {
                                    return true;
                                }
                                // Null or empty data counts as a failed read: ReadNGCnt grows but
                                // stops rising at 20, and the package's ContinuousNG rises every
                                // time.
                                if (data == null || data.Count <= 0)
                                {
                                    if (ReadNGCnt < 20)
                                    {
                                        ReadNGCnt++;
                                    }
                                    regItem.ContinuousNG++;
                                }
                                else
                                {
                                    ReadCount++;
                                    isGood = true;
                                    // A zero threshold is replaced by 10 on the first good read,
                                    // which gives the Bad marking below a nonzero count to reach.
                                    if (ReadNGCntOut == 0)
                                    {
                                        ReadNGCntOut = 10;
                                    }
                                    regItem.ContinuousNG = 0;
                                    ReadNGCnt = 0;

                                    {
                                        // Reference comparison: if ReadNReg hands back the same
                                        // dictionary object as last time, values are not applied
                                        // again and only the timestamps of Regs and ChildRegs are
                                        // refreshed.
                                        if (data != regItem.LastDataDic)
                                        {
                                            UpdatePackage(regItem, data);
                                            regItem.LastDataDic = data;
                                        }
                                        else
                                        {
                                            var now = DateTime.Now;
                                            foreach (var vare in regItem.Regs)
                                            {
                                                vare.LastUpdateTime = now;
                                            }
                                            foreach (var vare in regItem.ChildRegs)
                                            {
                                                vare.LastUpdateTime = now;
                                            }
                                        }
                                    }
                                }
                            }


                            // Equality rather than >= means the registers are marked Bad once, on
                            // the read where the failure streak reaches ReadNGCntOut.
                            if (regItem.ContinuousNG == ReadNGCntOut)
                            {
                                regItem.Regs.ForEach(t =>
                                {
                                    t.State = RegState.Bad;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            ScadaExtersion.PrintDebugLine(string.Format("{0} 获取数据时发生错误,错误信息是\r\n {1}", regItem.PackageName, ex));
                            regItem.ErrorMsg = ex.ToString();
                            // On an exception the error is logged, its text is kept in ErrorMsg,
                            // and the package's registers that are present in ListenReg are marked
                            // Bad.
                            regItem.Regs.ForEach(t =>
                            {
                                // Registers not in ListenReg are skipped here.
                                RegInfo regInfo = null;
                                if (ListenReg.TryGetValue(t.RegName, out regInfo))
                                {
                                    regInfo.State = RegState.Bad;
                                }
                            });
                        }
                        finally
                        {
                            stopwatch.Stop();
                            regItem.ScanPeriod = (int)stopwatch.ElapsedMilliseconds;
                        }
                        // IsGood is false after an empty read or an exception and true once data
                        // arrived.
                        regItem.IsGood = isGood;


                        if (!IsBeginScan || Comm.IsDisposed)
                        {
                            return true;
                        }
                        // While the connection is not Connected, the cycle sleeps for PollRate and
                        // skips the remaining packages, which keep their IsGood from the previous
                        // cycle.
                        if (Comm.ConnectState != ConnectStates.Connected)
                        {
                            Thread.Sleep(PollRate);
                            break;
                        }
                    }
                    // When a heartbeat register is configured and more than 3 seconds have passed,
                    // that bit is alternately reset and set; a failed write counts toward
                    // ReadNGCnt.
                    if (!string.IsNullOrEmpty(HeartHeatRegName) && (DateTime.UtcNow - lastJumpHeart).TotalSeconds > 3)
                    {
                        lastJumpHeart = DateTime.UtcNow;
                        ExecuteResult<bool> isGoods = null;
                        if (JumpIndex % 2 == 0)
                        {
                            isGoods = ResetBit(HeartHeatRegName);
                        }
                        else
                        {
                            isGoods = SetBit(HeartHeatRegName);
                        }
                        JumpIndex++;
                        if (!isGoods)
                        {
                            ReadNGCnt++;
                        }
                    }
                    // Returns false if any package is not good, including packages skipped after a
                    // lost connection.
                    return !ListenRanges.Exists(t => !t.IsGood);
                }
                else
                {
                    // No read is tried here: every package's failure streak advances, and a streak
                    // reaching ReadNGCntOut marks that package's registers present in ListenReg as
                    // Bad.
                    ReadNGCnt++;
                    foreach (var regItem in ListenRanges)
                    {
                        regItem.ContinuousNG++;
                        if (regItem.ContinuousNG == ReadNGCntOut)
                        {
                            regItem.Regs.ForEach(t =>
                            {
                                RegInfo regInfo = null;
                                if (ListenReg.TryGetValue(t.RegName, out regInfo))
                                {
                                    regInfo.State = RegState.Bad;
                                }
                            });
                        }
                        else if (regItem.ContinuousNG == 0)
                        {
                            regItem.Regs.ForEach(t =>
                            {
                                RegInfo regInfo = null;
                                if (ListenReg.TryGetValue(t.RegName, out regInfo))
                                {
                                    regInfo.State = RegState.Good;
                                }
                            });
                        }
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Turns a command reply into a write result. A null ErrorMsg gives a true result through
        /// the bool conversion; otherwise ReturnValue is false and ErrorMessage carries the reply's
        /// error.
        /// </summary>
        protected ExecuteResult<bool> SendWriteCmd(BaseCmd cmd)
        {
            var rs = SendCmd(cmd);
            if (rs.ErrorMsg == null)
            {
                return true;
            }
            else
            {
                return new ExecuteResult<bool>() { IsSucceed = true, ReturnValue = false, ErrorMessage = rs.ErrorMsg };
            }
        }

        /// <summary>
        /// Reads one bit. Areas whose AddressWidth is not AddressLayoutBit get a failure result.
        /// Otherwise ReadReg supplies the value and only 1 maps to true, so a null read or any
        /// other value returns false, not null.
        /// </summary>
        public ExecuteResult<bool?> ReadBit(string regName)
        {
            RegArea regArea = GetRegArea(TagExtersion.AreaParse(regName));
            if (regArea.AddressWidth != AddressWidth.AddressLayoutBit)
            {
                return new ExecuteResult<bool?>() { IsSucceed = false, ErrorMessage = regArea.AreaName + "区,不支持位读" };
            }
            var data = ReadReg(regName);
            return data != null && data == 1;
        }
        /// <summary>
        /// The async wrappers run the synchronous call on a task started with
        /// Task.Factory.StartNew; exceptions surface when the task is awaited.
        /// </summary>
        public Task<ExecuteResult<bool?>> AsyncReadBit(string regName)
        {
            return Task.Factory.StartNew(() =>
            {
                return ReadBit(regName);
            });
        }
        public Task<ExecuteResult<int?>> AsyncReadReg(string regName)
        {
            return Task.Factory.StartNew(() =>
            {
                return ReadReg(regName);
            });
        }

        /// <summary>
        /// Returns the cached command for cmdKey from CmdBuffer, or null when none is stored.
        /// </summary>
        protected BaseCmd GetBufferCmd(string cmdKey)
        {
            BaseCmd baseCmd;
            if (CmdBuffer.TryGetValue(cmdKey, out baseCmd))
            {
                return baseCmd;
            }
            return null;
        }
        /// <summary>
        /// Wraps ReadMulReg on a task. The result sets only ReturnValue, so a failed batch read
        /// shows up as a null ReturnValue.
        /// </summary>
        public Task<ExecuteResult<Dictionary<string, RegInfo>>> AsyncReadMulReg(string regNameRange)
        {
            return Task.Factory.StartNew(() =>
           {

               var values = ReadMulReg(regNameRange);
               return new ExecuteResult<Dictionary<string, RegInfo>>()
               {
                   ReturnValue = values
               };
           });
        }
        /// <summary>
        /// Converts a start name and count into the 'start~end' range string the abstract ReadNReg
        /// expects, caching it per name and length in RegLenRegRangeName. Example: a start address
        /// parsing to 100 with length 10 gives an end address of 100 + 10 - 1 = 109, formatted back
        /// by IntToAddr with the area's AddressType.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            var key = string.Format("{0}_{1}", regName, length);
            string regNameRange = null;
            if (!RegLenRegRangeName.TryGetValue(key, out regNameRange))
            {
                var regAreaName = TagExtersion.AreaParse(regName);
                var regArea = GetRegArea(regAreaName);
                regNameRange = regName + "~" + TagExtersion.IntToAddr((TagExtersion.AddrParse(regName, regArea.AddressType) + length - 1), regArea.AddressType);
                // TryAdd keeps the string already cached if another call stored the same key
                // first. Cached ranges are not recomputed when area definitions change.
                RegLenRegRangeName.TryAdd(key, regNameRange);
            }
            return ReadNReg(regNameRange);
        }
        /// <summary>
        /// Reads a string of length bytes starting at regName. Bytes per register are the data
        /// type's bit count divided by 8, and enough registers are read to cover length. Example: 5
        /// bytes in 16-bit registers need ceil(5 / 2) = 3 registers, and the last byte of the third
        /// is not decoded.
        /// </summary>
        public ExecuteResult<string> ReadString(string regName, int length, System.Text.Encoding encoding = null)
        {

            var regs = GetRegisters(regName);
            if (regs.Count > 0)
            {
                var lstReg = regs.FirstOrDefault();
                if (lstReg.Value.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    return new ExecuteResult<string>() { IsSucceed = false, ErrorMessage = regName + " 是位寄存器不支持字符串读取" };
                }
                else
                {
                    var byteLen = (int)regs.First().Value.RegArea.RegDataType / 8;
                    var count = (int)Math.Ceiling(length * 1d / byteLen);

                    var datas = ReadNReg(regName, count);
                    if (datas?.Count > 0)
                    {
                        List<byte> bytes = new List<byte>();
                        foreach (var data in datas.Values)
                        {
                            // BitConverter.GetBytes follows machine byte order, so on a
                            // little-endian host each register contributes its low-order bytes
                            // first. Registers are taken in the order the read dictionary lists
                            // them.
                            bytes.AddRange(BitConverter.GetBytes(data.Value.Value).Take(byteLen));
                        }
                        // Exactly length bytes are decoded, with UTF-8 as the default; GetString
                        // throws ArgumentOutOfRangeException if fewer bytes came back.
                        if (encoding == null)
                        {
                            return Encoding.UTF8.GetString(bytes.ToArray(), 0, length);
                        }
                        else
                        {
                            return encoding.GetString(bytes.ToArray(), 0, length);
                        }
                    }
                    else
                    {
                        return new ExecuteResult<string>() { IsSucceed = false, ErrorMessage = regName + "读取时没有返回数据" };
                    }
                }
            }
            else
            {
                return new ExecuteResult<string>() { IsSucceed = false, ErrorMessage = regName + " 寄存器地址格式不正确" };
            }
        }
        /// <summary>
        /// Writes a string by cutting it into chunks of as many characters as the register has
        /// bytes, converting each chunk with CharToInt and writing the values from regName onward.
        /// Example: "ABCDE" in 16-bit registers becomes "AB", "CD" and "E".
        /// </summary>
        public ExecuteResult<bool> WriteReg(string regName, string str, System.Text.Encoding encoding = null)
        {
            var regs = GetRegisters(regName);
            if (regs.Count > 0)
            {
                var lstReg = regs.FirstOrDefault();
                if (lstReg.Value.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    return new ExecuteResult<bool>() { IsSucceed = false, ErrorMessage = regName + " 是位寄存器不支持字符串写入" };
                }
                else
                {
                    var byteLen = (int)regs.First().Value.RegArea.RegDataType / 8;


                    List<string> dts = new List<string>();
                    for (var i = 0; i < str.Length; i += byteLen)
                    {
                        if (str.Length - i > byteLen)
                        {
                            dts.Add(str.Substring(i, byteLen));
                        }
                        else
                        {
                            dts.Add(str.Substring(i));
                        }
                    }

                    return WriteReg(regName, dts.Select(t => TagExtersion.CharToInt(t, null)).ToArray());
                }
            }
            else
            {
                return new ExecuteResult<bool>() { IsSucceed = false, ErrorMessage = regName + " 寄存器地址格式不正确" };
            }
        }

        public virtual Task<ExecuteResult<bool>> AsyncWriteObject(string regName, System.Text.Encoding encoding, params object[] objs)
        {
            return Task.Factory.StartNew(() =>
            {
                return WriteObject(regName, encoding, objs);
            });
        }
        /// <summary>
        /// Converts a text value into the object to write to one register, undoing the annotation's
        /// scale and offset. Default view types become an integer sized by the area's data type,
        /// and other view types pick the CLR type from ViewType and apply byte swaps. Unsupported
        /// combinations return an empty list.
        /// </summary>
        public override List<object> GetWriteByte(RegInfo reg, System.Text.Encoding encoding, string writeStr)
        {
            RegAnnotation gwdf = reg.Comment;
            if (gwdf.ViewType == RegViewType.Default)
            {

                // double.Parse throws FormatException on non-numeric input here, unlike the
                // TryParse used for the other view types.
                double bases = double.Parse(writeStr);

                double reval;
                // Scales below 1 divide by multiplying with the reciprocal, and scales above 1
                // divide. Example: scale 0.1, offset 0, input 12.3 gives 123; a scale of exactly
                // 1 only removes the offset.
                if (gwdf.Scale < 1)
                {
                    reval = (bases - gwdf.Offset.Value) * (1 / gwdf.Scale.Value);
                }
                else if (gwdf.Scale > 1)
                {
                    reval = (bases - gwdf.Offset.Value) / gwdf.Scale.Value;
                }
                else
                {
                    reval = bases - gwdf.Offset.Value;
                }

                // Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4.
                var datas = (int)Math.Round(reval);
                if (reg.RegArea.RegDataType == RegDataType.Bit)
                {
                    // Any nonzero value writes 1 to a bit.
                    return new List<object> { (byte)(datas == 0 ? 0 : 1) };
                }
                else if (reg.RegArea.RegDataType == RegDataType.Byte)
                {
                    return new List<object>() { (byte)datas };
                }
                else if (reg.RegArea.RegDataType == RegDataType.Word)
                {
                    // Word writes reinterpret the 16-bit signed pattern as unsigned. Example: -1
                    // becomes 65535.
                    return new List<object>() { BitConverter.ToUInt16(BitConverter.GetBytes((short)datas), 0) };
                }
                else if (reg.RegArea.RegDataType == RegDataType.DoubleWord)
                {
                    // DoubleWord does the same at 32 bits, so -1 becomes 4294967295.
                    return new List<object>() { BitConverter.ToUInt32(BitConverter.GetBytes(datas), 0) };
                }

            }
            else
            {
                int byteLength = 1;
                if (reg.RegArea != null)
                {
                    // Bytes per register come from the area's AddressWidth and are passed to the
                    // swap helpers; without an area the value stays 1.
                    byteLength = (int)reg.RegArea.AddressWidth / 8;
                }
                double datas = 0;
                double temppo;
                // Non-numeric text leaves datas at 0 for numeric view types. Integer types are
                // rounded after scaling, while Float and Double keep the fraction. Example: scale
                // 0.1, offset 0 and input 12.34 as Int32 give round(123.4) = 123.
                if (RegViewType.String != gwdf.ViewType && double.TryParse(writeStr, out temppo))
                {

                    if (gwdf.ViewType != RegViewType.Float && gwdf.ViewType != RegViewType.Double)
                    {
                        datas = Math.Round((temppo - gwdf.Offset.Value) / gwdf.Scale.Value);
                    }
                    else
                    {
                        datas = (temppo - gwdf.Offset.Value) / gwdf.Scale.Value;
                    }
                }
                switch (gwdf.ViewType)
                {
                    case RegViewType.Short:
                        short tpo = 0;
                        // Bytes are swapped only for Modbus registers whose nonzero ByteSequence
                        // differs from the area's two-, four- or eight-byte order, whichever
                        // matches the value size; the swapped bytes are read back as the same
                        // type.
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.TowByteSeq && reg.IsModbus)
                        {
                            tpo = BitConverter.ToInt16(TagExtersion.TowByteSwap(BitConverter.GetBytes((short)datas), byteLength), 0);
                        }
                        else
                        {
                            tpo = (short)datas;
                        }
                        return new List<object>() { tpo };
                    case RegViewType.UShort:
                        ushort temp = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.TowByteSeq && reg.IsModbus)
                        {
                            temp = BitConverter.ToUInt16(TagExtersion.TowByteSwap(BitConverter.GetBytes((ushort)datas), byteLength), 0);
                        }
                        else
                        {
                            temp = (ushort)datas;
                        }
                        return new List<object>() { temp };
                    case RegViewType.Int32:
                        int tempa = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.FourByteSeq && reg.IsModbus)
                        {
                            tempa = BitConverter.ToInt32(TagExtersion.FourByteSwap(BitConverter.GetBytes((int)datas), byteLength), 0);
                        }
                        else
                        {
                            tempa = (int)datas;
                        }
                        return new List<object>() { tempa };
                    case RegViewType.UInt32:
                        uint tempb = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int?)reg.RegArea?.FourByteSeq && reg.IsModbus)
                        {
                            tempb = BitConverter.ToUInt32(TagExtersion.FourByteSwap(BitConverter.GetBytes((uint)datas), byteLength), 0);
                        }
                        else
                        {
                            tempb = (uint)datas;
                        }
                        return new List<object>() { tempb };
                    case RegViewType.Float:
                        float tempc = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.FourByteSeq && reg.IsModbus)
                        {
                            tempc = BitConverter.ToSingle(TagExtersion.FourByteSwap(BitConverter.GetBytes((float)datas), byteLength), 0);
                        }
                        else
                        {
                            tempc = (float)datas;
                        }
                        return new List<object>() { tempc };
                    case RegViewType.Long:
                        long tempd = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.OCTByteSeq && reg.IsModbus)
                        {
                            tempd = BitConverter.ToInt64(TagExtersion.OCTByteSwap(BitConverter.GetBytes((long)datas), byteLength), 0);
                        }
                        else
                        {
                            tempd = (long)datas;
                        }
                        return new List<object>() { tempd };
                    case RegViewType.ULong:
                        ulong tempe = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.OCTByteSeq && reg.IsModbus)
                        {
                            tempe = BitConverter.ToUInt64(TagExtersion.OCTByteSwap(BitConverter.GetBytes((ulong)datas), byteLength), 0);
                        }
                        else
                        {
                            tempe = (ulong)datas;
                        }
                        return new List<object>() { tempe };
                    case RegViewType.Double:
                        double tempf = 0;
                        if (gwdf.ByteSequence != 0 && gwdf.ByteSequence != (int)reg.RegArea.OCTByteSeq && reg.IsModbus)
                        {
                            tempf = BitConverter.ToDouble(TagExtersion.OCTByteSwap(BitConverter.GetBytes(datas), byteLength), 0);
                        }
                        else
                        {
                            tempf = datas;
                        }
                        return new List<object>() { tempf };
                    case RegViewType.String:
                        // Strings are encoded, cut to StringLength bytes, copied into a
                        // zero-filled buffer and decoded again, so the written text is padded with
                        // NUL characters to the full length. Example: StringLength 6 and input
                        // "AB" give "AB" plus four NULs. A StringLength of 0 or 1 sizes the buffer
                        // to one register instead.
                        var str = reg.GetEncoding().GetBytes(writeStr).Take(gwdf.StringLength.Value).ToArray();
                        var tmpLen = gwdf.StringLength.Value <= 1 ? (int)reg.RegArea.RegDataType / 8 : gwdf.StringLength.Value;
                        byte[] bts = new byte[tmpLen];
                        Array.Copy(str, bts, str.Length);
                        return new List<object>() { reg.GetEncoding().GetString(bts) };
                    default:
                        break;
                }
            }
            // Reached when a Default view meets a data type other than Bit, Byte, Word or
            // DoubleWord, and for view types with no case.
            return new List<object>();
        }
        /// <summary>
        /// Converts objects to one int per register for writing. Register size is RegDataType in
        /// bytes, with Bit areas treated as 1 byte. Each register's bytes are zero-padded to four
        /// and read with BitConverter.ToInt32, which follows machine byte order.
        /// </summary>
        public override List<int> GetWriteByte(RegInfo firstReg, System.Text.Encoding encoding, object[] objs)
        {

            // UTF-8 is used when no encoding is given.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            int bytesLength = (int)firstReg.RegArea.RegDataType / 8;
            if (firstReg.RegArea.RegDataType == RegDataType.Bit)
            {
                bytesLength = 1;
            }
            List<int> resultBytes = new List<int>();

            {
                foreach (var item in objs)
                {
                    if (item is string)
                    {

                        byte[] bys = encoding.GetBytes((string)item);

                        List<byte> bytes = new List<byte>();
                        List<int> tmpRes = new List<int>();

                        // Strings are encoded and cut into register-sized chunks. For 2-byte
                        // registers, a ByteSequence of 0 defers to the area: BA copies the bytes
                        // as they are and any other order reverses them. ByteSequence 1 copies the
                        // bytes, and other values reverse them. Example on a little-endian host:
                        // "AB" (0x41, 0x42) in an AB area with ByteSequence 0 becomes 0x42, 0x41,
                        // which is the int 0x4142.
                        for (int i = 0; i < bys.Length; i += bytesLength)
                        {
                            var tmpBytes = new byte[4];
                            if (bytesLength == 2)
                            {
                                if (firstReg.Comment.ByteSequence == 0)
                                {
                                    if (firstReg.RegArea.TowByteSeq == TowByteSeq.BA)
                                    {
                                        Array.Copy(bys, i, tmpBytes, 0, Math.Min(bytesLength, bys.Length - i));
                                    }
                                    else
                                    {
                                        var tmp = bys.Skip(i).Take(bytesLength).Reverse().ToArray();
                                        Array.Copy(tmp, 0, tmpBytes, 0, tmp.Length);
                                    }
                                }
                                else
                                {
                                    if (firstReg.Comment.ByteSequence == 1)
                                    {
                                        Array.Copy(bys, i, tmpBytes, 0, Math.Min(bytesLength, bys.Length - i));
                                    }
                                    else
                                    {
                                        var tmp = bys.Skip(i).Take(bytesLength).Reverse().ToArray();
                                        Array.Copy(tmp, 0, tmpBytes, 0, tmp.Length);
                                    }

                                }
                            }
                            else
                            {
                                // Other register sizes copy each chunk unchanged; the last chunk
                                // may be shorter and is zero-padded.
                                Array.Copy(bys, i, tmpBytes, 0, Math.Min(bytesLength, bys.Length - i));
                            }
                            tmpRes.Add(BitConverter.ToInt32(tmpBytes, 0));
                        }
                        resultBytes.AddRange(tmpRes);
                    }
                    else
                    {
                        byte[] tempByte = new byte[0];
                        // Each supported scalar becomes its BitConverter bytes in machine order.
                        // bool and byte give one byte, and sbyte is reinterpreted as a byte.
                        if (item is bool)
                        {
                            tempByte = BitConverter.GetBytes((bool)item);
                        }
                        else if (item is byte)
                        {
                            tempByte = new byte[] { (byte)item };
                        }
                        else if (item is sbyte)
                        {
                            tempByte = new byte[] { (byte)(sbyte)item };
                        }
                        else if (item is Int16)
                        {
                            tempByte = BitConverter.GetBytes((Int16)item);
                        }
                        else if (item is UInt16)
                        {
                            tempByte = BitConverter.GetBytes((UInt16)item);
                        }
                        else if (item is Int32)
                        {
                            tempByte = BitConverter.GetBytes((Int32)item);
                        }
                        else if (item is uint)
                        {
                            tempByte = BitConverter.GetBytes((uint)item);
                        }
                        else if (item is long)
                        {
                            tempByte = BitConverter.GetBytes((long)item);
                        }
                        else if (item is ulong)
                        {
                            tempByte = BitConverter.GetBytes((ulong)item);
                        }
                        else if (item is float)
                        {
                            tempByte = BitConverter.GetBytes((float)item);
                        }
                        else if (item is double)
                        {
                            tempByte = BitConverter.GetBytes((double)item);
                        }
                        else if (item is IList)
                        {
                            // Lists are flattened by converting each element on its own, so
                            // strings and nested lists inside a list are handled the same way.
                            foreach (var sitem in item as IList)
                            {
                                resultBytes.AddRange(GetWriteByte(firstReg, encoding, new object[] { sitem }));
                            }
                            continue;
                        }
                        else
                        {
                            // Any other type throws and stops the whole conversion.
                            throw new Exception(string.Format("不支持此类型数据{0}", item.GetType()));
                        }
                        List<int> tmpInts = new List<int>();
                        // Bytes are split per register and reversed for 2-byte registers only when
                        // the area's ASCIITowByteSeq is BA and CodeType is ASCII, then padded to
                        // four bytes. In a Bit area every byte becomes its own entry, so an Int32
                        // yields four values.
                        for (int i = 0; i < tempByte.Length; i += bytesLength)
                        {
                            var bts = tempByte.Skip(i).Take(bytesLength).ToList();

                            if (bytesLength == 2)
                            {
                                if (firstReg.RegArea.ASCIITowByteSeq == TowByteSeq.BA && CodeType == CodeType.ASCII)
                                {
                                    bts.Reverse();
                                }
                            }
                            for (int b = bts.Count; b < 4; b++)
                            {
                                bts.Add(0);
                            }
                            tmpInts.Add(BitConverter.ToInt32(bts.ToArray(), 0));
                        }
                        // With FourByteSeq ABCD the register values are reversed, putting the high
                        // word first. Example on a little-endian host: int 0x00010002 in 16-bit
                        // registers gives chunks 2 and 1, which are reversed to 1 then 2.
                        if(firstReg.RegArea.FourByteSeq==FourByteSeq.ABCD)
                        tmpInts.Reverse();
                        resultBytes.AddRange(tmpInts);
                    }
                }
            }
            return resultBytes;
        }


        #region 数据解析

        /// <summary>
        /// Builds RegInfo entries from a reply for one address range; a reply with an error message
        /// gives an empty dictionary.
        /// </summary>
        protected virtual Dictionary<string, RegInfo> LoadRegs(RegRange regRange, RegArea regArea, BaseMessage message)
        {
            Dictionary<string, RegInfo> regList = new Dictionary<string, RegInfo>();
            if (string.IsNullOrEmpty(message.ErrorMsg))
            {
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    // Bit replies are taken to start at the 16-bit boundary at or below Min, so
                    // loseLen is that boundary and startIndex is Min's offset in the data.
                    // Example: Min 35 and Max 40 give loseLen 32 and startIndex 3, and i runs from
                    // 3 to 8 for addresses 35 to 40, capped by the data length.
                    int loseLen = regRange.Min - regRange.Min % 16;
                    int startIndex = regRange.Min - loseLen;
                    for (var i = startIndex; i < Math.Min(message.Data.Count, regRange.Max - loseLen + 1); i++)
                    {
                        var item = loseLen + i;
                        var reg = new RegInfo(this, TagExtersion.IntToAddr(item, regArea), regArea, item)
                        {
                            Value = message.Data[i],
                        };
                        regList.Add(reg.RegName, reg);
                    }
                }
                else
                {
                    // Entry i of a non-bit reply maps to address Min + i, capped at RangeLength
                    // and at the data length.
                    for (int i = 0; i < Math.Min(message.Data.Count, regRange.RangeLength); i++)
                    {
                        int item = regRange.Min + i;
                        var reg = new RegInfo(this, RegNameFormat(regArea, item), regArea, item)
                        {
                            Value = message.Data[i],
                        };
                        // Short is filled only for types up to Word, while Int32 and Int64 are
                        // read for every entry, so the message must supply those arrays at least
                        // as long as the entries used from Data.
                        if (regArea.RegDataType <= RegDataType.Word)
                        {
                            reg.Short = message.Short[i];
                        }
                        reg.Int32 = message.Int32[i];
                        reg.Int64 = message.Int64[i];
                        regList.Add(reg.RegName, reg);
                    }
                }
            }
            return regList;
        }

        #endregion
    }
}
