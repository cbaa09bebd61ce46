/*
 * Holds two static, internal lookup tables, FxAddrBit and FxAddrWord, that map a PLC model and an
 * address type to an integer offset. Both tables have the same two-level shape: the outer
 * dictionary is keyed by FXTypes and the inner one by FxAddressTypes. The tables are built once,
 * when the class is first used, and are shared by every caller in the assembly, so changing an
 * entry changes addressing for every device. FX3G, FX3UC, AX and Q have no entries in either
 * table, so indexing either table with one of them throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// 位移地址结构体
    /// </summary>
    public class AddressShift
    {

        /// <summary>
        /// FX0N and FX1S have identical entries, as do FX1N and FX2N; the order in which keys are
        /// listed for a model does not affect lookup. Only FX3U has D, CC and TC entries in this
        /// table, so looking up those types for the other four models throws KeyNotFoundException
        /// through the indexer, and TryGetValue returns false. A value of 0, such as S on FX0N/FX1S
        /// or M on FX1N/FX2N, is a real stored offset, not a missing entry.
        /// </summary>
        internal static Dictionary<FXTypes, Dictionary<FxAddressTypes, int>> FxAddrBit = new Dictionary<FXTypes, Dictionary<FxAddressTypes, int>>
        {
            {
                FXTypes.FX0N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.S, 0x0 },
                        { FxAddressTypes.X, 0x4 },
                        { FxAddressTypes.Y, 0x5 },
                        { FxAddressTypes.T, 0x6 },
                        { FxAddressTypes.M, 0x8 },
                        { FxAddressTypes.C, 0xE }
                    }
            },
            {
                FXTypes.FX1S, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.S, 0x0 },
                        { FxAddressTypes.X, 0x4 },
                        { FxAddressTypes.Y, 0x5 },
                        { FxAddressTypes.T, 0x6 },
                        { FxAddressTypes.M, 0x8 },
                        { FxAddressTypes.C, 0xE }
                    }
            },
            {
                FXTypes.FX1N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.Y, 0xC },
                        { FxAddressTypes.X, 0x12 },
                        { FxAddressTypes.S, 0x14 },
                        { FxAddressTypes.T, 0x10 },
                        { FxAddressTypes.M, 0 },
                        { FxAddressTypes.C, 0xF }
                    }
            },
            {
                FXTypes.FX2N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.Y, 0xC },
                        { FxAddressTypes.X, 0x12 },
                        { FxAddressTypes.S, 0x14 },
                        { FxAddressTypes.T, 0x10 },
                        { FxAddressTypes.M, 0 },
                        { FxAddressTypes.C, 0xF }
                    }
            },
            {
                FXTypes.FX3U, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.Y, 0x5E },
                        { FxAddressTypes.X, 0x65 },
                        { FxAddressTypes.S, 0x67 },
                        { FxAddressTypes.T, 0x63 },
                        { FxAddressTypes.M, 0x40 },
                        { FxAddressTypes.C, 0x62 },
                        { FxAddressTypes.D, 0x4000 },
                        { FxAddressTypes.CC, 0xA00 },
                        { FxAddressTypes.TC, 0x1000 }
                    }
            }
        };

        /// <summary>
        /// Every model listed here has X, Y, S, T, M, C, D, CC and TC entries, and only FX3U also
        /// has CCL and R. FX0N and FX1S match entry for entry, as do FX1N and FX2N. For FX3U, C has
        /// the same value as in FxAddrBit, and D, CC and TC have the same values as FX1N/FX2N in
        /// this table. The values are ints rather than shorts because some of them, such as 0x8CA0
        /// (36000) and 0x60000, are larger than short can hold.
        /// </summary>
        internal static Dictionary<FXTypes, Dictionary<FxAddressTypes, int>> FxAddrWord = new Dictionary<FXTypes, Dictionary<FxAddressTypes, int>>
        {
            {
                FXTypes.FX0N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.X, 0x80 },
                        { FxAddressTypes.Y, 0xA0 },
                        { FxAddressTypes.S, 0x0 },
                        { FxAddressTypes.T, 0xC0 },
                        { FxAddressTypes.M, 0x100 },
                        { FxAddressTypes.C, 0x1C0 },
                        { FxAddressTypes.D, 0x1000 },
                        { FxAddressTypes.CC, 0xA0 },
                        { FxAddressTypes.TC, 0x800 }
                    }
            },
            {
                FXTypes.FX1S, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.X, 0x80 },
                        { FxAddressTypes.Y, 0xA0 },
                        { FxAddressTypes.S, 0x0 },
                        { FxAddressTypes.T, 0xC0 },
                        { FxAddressTypes.M, 0x100 },
                        { FxAddressTypes.C, 0x1C0 },
                        { FxAddressTypes.D, 0x1000 },
                        { FxAddressTypes.CC, 0xA0 },
                        { FxAddressTypes.TC, 0x800 }
                    }
            },
            {
                FXTypes.FX1N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.X, 0x240 },
                        { FxAddressTypes.Y, 0x180 },
                        { FxAddressTypes.S, 0x280 },
                        { FxAddressTypes.T, 0x200 },
                        { FxAddressTypes.M, 0x0 },
                        { FxAddressTypes.C, 0x1E0 },
                        { FxAddressTypes.D, 0x4000 },
                        { FxAddressTypes.CC, 0xA00 },
                        { FxAddressTypes.TC, 0x1000 }
                    }
            },
            {
                FXTypes.FX2N, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.X, 0x240 },
                        { FxAddressTypes.Y, 0x180 },
                        { FxAddressTypes.S, 0x280 },
                        { FxAddressTypes.T, 0x200 },
                        { FxAddressTypes.M, 0x0 },
                        { FxAddressTypes.C, 0x1E0 },
                        { FxAddressTypes.D, 0x4000 },
                        { FxAddressTypes.CC, 0xA00 },
                        { FxAddressTypes.TC, 0x1000 }
                    }
            },
            {
                FXTypes.FX3U, new Dictionary<FxAddressTypes, int>
                    {
                        { FxAddressTypes.X, 0x8CA0 },
                        { FxAddressTypes.Y, 0x8BC0 },
                        { FxAddressTypes.S, 0x8CE0 },
                        { FxAddressTypes.T, 0xC0 },
                        { FxAddressTypes.M, 0x8800 },
                        { FxAddressTypes.C, 0x62 },
                        { FxAddressTypes.D, 0x4000 },
                        { FxAddressTypes.CC, 0xA00 },
                        { FxAddressTypes.CCL, 0x8E0 },
                        { FxAddressTypes.TC, 0x1000 },
                        { FxAddressTypes.R, 0x60000 }
                    }
            }
        };

    }
}
