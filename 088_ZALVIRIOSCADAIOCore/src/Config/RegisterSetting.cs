/*
 * Describes the limits of one register area and checks start addresses against them. The check
 * uses the RegRanges list when it has entries and the single MinRegNo to MaxRegNo span otherwise.
 * RegRange is an inclusive interval whose bounds are set only by a constructor that rejects
 * negative or reversed values.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Config
{
    /// <summary>
    /// 寄存器配置信息
    /// </summary>
    public class RegisterInfo
    {
        /// <summary>
        /// 寄存器名称
        /// </summary>
        public string Register { get; set; }

        public string RegisterDescription { get; set; }
        /// <summary>
        /// 最小起始地址
        /// </summary>
        public int MinRegNo { get; set; }

        /// <summary>
        /// 最大起始地址
        /// </summary>
        public int MaxRegNo { get; set; }

        /// <summary>
        /// 最大位偏移
        /// </summary>
        public int MaxBitNo { get; set; }

        /// <summary>
        /// 支持的最大长度
        /// </summary>
        public int MaxLength { get; set; }

        /// <summary>
        /// 最小的扫描周期
        /// </summary>
        public int Cycle { get; set; }

        /// <summary>
        /// 读写模式，R或者W
        /// </summary>
        public string RWType { get; set; } = "RW";

        /// <summary>
        /// 不连续地址范围
        /// </summary>
        public List<RegRange> RegRanges { get; set; }

        /// <summary>
        /// 检查地址是否再支持的地址范围
        /// </summary>
        /// <param name="address">起始地址</param>
        /// <returns></returns>
        public bool CheckRange(int address)
        {
            // Bounds are inclusive and the ranges need not touch: with ranges 0–99 and 200–299,
            // address 150 fails and 200 passes. A null or empty list falls back to
            // MinRegNo..MaxRegNo.
            if (RegRanges?.Count > 0)
                return RegRanges.Exists(t => address >= t.Min && address <= t.Max);
            else
                return address >= MinRegNo && address <= MaxRegNo;
        }
    }
    /// <summary>
    /// 地址范围
    /// </summary>
    public class RegRange
    {
        public int Min
        {
            get;
            private set;
        }

        public int Max
        {
            get;
            private set;
        }

        public RegRange(int Min, int Max)
        {
            // The order check runs first, so (5, -1) reports the Min > Max error rather than the
            // negative-value error.
            if (Min > Max)
                throw new ArgumentOutOfRangeException("Min", @"Min 值不能大于 Max值");
            if (Min < 0 || Max < 0)
                throw new ArgumentOutOfRangeException("Min,Max", @"Min,Max 值不能小于0");
            this.Min = Min;
            this.Max = Max;
        }

        /// <summary>
        /// Counts both ends: Min 10 and Max 19 give 10.
        /// </summary>
        public int RangeLength => Max - Min + 1;
    }
}
