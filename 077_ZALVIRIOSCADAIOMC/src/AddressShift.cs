/*
 * Two static lookup tables, keyed first by FX model and then by address area, each yield an int
 * for that pair; one is named for bit access and one for word access. Both are built once, when
 * the class is first used, and every reader shares them. Lookups go by key, so the order the
 * entries are declared in has no effect. Indexing a model or area that a table does not list
 * throws KeyNotFoundException.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// Holds only the two tables and no instance state; nothing here computes with the values. The
    /// fields are internal and not readonly, so code elsewhere in the assembly reads, and can
    /// change, the same instances.
    /// </summary>
    public class AddressShift
    {
        /// <summary>
        /// Bit table: FX0N and FX1S carry identical entries, as do FX1N and FX2N, each with six
        /// areas (D, Y, M, S, X, R); only FX3U also lists TM, CM and SD. For example
        /// FxAddrBit[FXTypes.FX2N][FxAddressTypes.Y] gives 18, while
        /// FxAddrBit[FXTypes.FX0N][FxAddressTypes.TM] throws because FX0N has no TM entry.
        /// </summary>
        internal static Dictionary<FXTypes, Dictionary<FxAddressTypes, int>> FxAddrBit = new Dictionary<FXTypes, Dictionary<FxAddressTypes, int>>()
        {
            {
                FXTypes.FX0N,new Dictionary<FxAddressTypes, int>{
                { FxAddressTypes.D, 0 },
                { FxAddressTypes.Y, 4 },
                { FxAddressTypes.M, 5 },
                { FxAddressTypes.S, 6 },
                { FxAddressTypes.X, 8 },
                { FxAddressTypes.R, 14 }
                 }
            }
            ,{
                FXTypes.FX1S,new Dictionary<FxAddressTypes, int>{
                { FxAddressTypes.D, 0 },
                { FxAddressTypes.Y, 4 },
                { FxAddressTypes.M, 5 },
                { FxAddressTypes.S, 6 },
                { FxAddressTypes.X, 8 },
                { FxAddressTypes.R, 14 }
                 }
            },
            {
               FXTypes.FX1N,new Dictionary<FxAddressTypes, int>{
                { FxAddressTypes.M, 12 },
                { FxAddressTypes.Y, 18 },
                { FxAddressTypes.D, 20 },
                { FxAddressTypes.S, 16 },
                { FxAddressTypes.X, 0 },
                { FxAddressTypes.R, 15 }
                        }
            },
            {
                 FXTypes.FX2N,new Dictionary<FxAddressTypes, int>{
                { FxAddressTypes.M, 12 },
                { FxAddressTypes.Y, 18 },
                { FxAddressTypes.D, 20 },
                { FxAddressTypes.S, 16 },
                { FxAddressTypes.X, 0 },
                { FxAddressTypes.R, 15 }
            }
            },
            {
               FXTypes.FX3U,new Dictionary<FxAddressTypes, int>{
                { FxAddressTypes.M, 94 },
                { FxAddressTypes.Y, 101 },
                { FxAddressTypes.D, 103 },
                { FxAddressTypes.S, 99 },
                { FxAddressTypes.X, 64 },
                { FxAddressTypes.R, 98 },
                 { FxAddressTypes.TM, 0x4000 },
                 { FxAddressTypes.CM, 0xA00 },
                 { FxAddressTypes.SD, 0x1000 }
            }
            },
        };

        /// <summary>
        /// Word table: every model lists Y, M, D, S, X, R, TM, CM and SD, with FX0N matching FX1S
        /// and FX1N matching FX2N; FX3U adds TC and CC, so those two areas resolve only for FX3U.
        /// For example FxAddrWord[FXTypes.FX2N][FxAddressTypes.D] gives 0x280, and
        /// FxAddrWord[FXTypes.FX3U][FxAddressTypes.D] gives 0x8CE0.
        /// </summary>
        internal static Dictionary<FXTypes, Dictionary<FxAddressTypes, int>> FxAddrWord = new Dictionary<FXTypes, Dictionary<FxAddressTypes, int>>()
        {
            {
                FXTypes.FX0N,new Dictionary<FxAddressTypes, int>{
            { FxAddressTypes.Y, 0x80 },
            { FxAddressTypes.M, 0xA0 },
            { FxAddressTypes.D, 0x00 },
            { FxAddressTypes.S, 0xC0 },
            { FxAddressTypes.X, 0x100 },
            { FxAddressTypes.R, 0x1C0 },
            { FxAddressTypes.TM, 0x1000 },
            { FxAddressTypes.CM, 0xA0 },
            {FxAddressTypes.SD,   0x800 }
                 }
            }
            ,{
                FXTypes.FX1S,new Dictionary<FxAddressTypes, int>{
            { FxAddressTypes.Y, 0x80 },
            { FxAddressTypes.M, 0xA0 },
            { FxAddressTypes.D, 0x00 },
            { FxAddressTypes.S, 0xC0 },
            { FxAddressTypes.X, 0x100 },
            { FxAddressTypes.R, 0x1C0 },
            { FxAddressTypes.TM, 0x1000 },
            { FxAddressTypes.CM, 0xA0 },
            {FxAddressTypes.SD,   0x800 }
                 }
            },
            {
               FXTypes.FX1N,new Dictionary<FxAddressTypes, int>{
            { FxAddressTypes.Y, 0x240 },
            { FxAddressTypes.M,  0x180 },
            { FxAddressTypes.D,  0x280 },
            { FxAddressTypes.S, 0x200 },
            { FxAddressTypes.X, 0 },
            { FxAddressTypes.R, 0x1E0 },
            { FxAddressTypes.TM, 0x4000 },
            { FxAddressTypes.CM, 0xA00 },
            { FxAddressTypes.SD, 0x1000 }
                        }
            },
            {
                 FXTypes.FX2N,new Dictionary<FxAddressTypes, int>{
            { FxAddressTypes.Y, 0x240 },
            { FxAddressTypes.M,  0x180 },
            { FxAddressTypes.D,  0x280 },
            { FxAddressTypes.S, 0x200 },
            { FxAddressTypes.X, 0 },
            { FxAddressTypes.R, 0x1E0 },
            { FxAddressTypes.TM, 0x4000 },
            { FxAddressTypes.CM, 0xA00 },
            { FxAddressTypes.SD, 0x1000 }
            }
            },
            {
               FXTypes.FX3U,new Dictionary<FxAddressTypes, int>{
            { FxAddressTypes.M, (0x8BC0) },
            { FxAddressTypes.Y,  0x8CA0 },
            { FxAddressTypes.X,  0x8800 },
            { FxAddressTypes.S, (0xC0) },
            { FxAddressTypes.D, 0x8CE0 },
            { FxAddressTypes.R, 0x62 },
            { FxAddressTypes.TC, 0x8E0 },
            { FxAddressTypes.TM, 0x4000 },
            { FxAddressTypes.CM, 0xA00 },
            { FxAddressTypes.SD, 0x1000 },
            { FxAddressTypes.CC, 0x60000 }
            }
            },
        };
    }
}
