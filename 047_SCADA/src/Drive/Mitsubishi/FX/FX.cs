/*
 * Holds two static lookup tables, FxAddrBit and FxAddrWord, each mapping an FxType and then an
 * FxAddressType to one integer per register area. Rows are read with the dictionary indexer, which
 * throws KeyNotFoundException for a type or area that has no entry, so TryGetValue is the way to
 * probe. The outer key is FxType, so a driver whose constructor sets FX3U (FX3GA) or FX1N
 * (FX1NENET) shares those rows.
 */
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.FX
{
    public class Fx
    {
        /// <summary>
        /// Bit table: the FX0N and FX1S rows are identical, as are the FX1N and FX2N rows. These
        /// four list only S, X, Y, T, M and C, so looking up D, CC or TC for them throws; FX3U also
        /// lists D, CC and TC. No row lists R or CC200.
        /// </summary>
        static internal Dictionary<FxType, Dictionary<FxAddressType, int>> FxAddrBit = new Dictionary<FxType, Dictionary<FxAddressType, int>>()
        {
            {
                FxType.FX0N ,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.S, 0x0},
                    {FxAddressType.X, 0x4},
                    {FxAddressType.Y, 0x5},
                    {FxAddressType.T, 0x6},
                    {FxAddressType.M, 0x8},
                    {FxAddressType.C, 0xE},
                }
            },
            {
                FxType.FX1S,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.S, 0x0},
                    {FxAddressType.X, 0x4},
                    {FxAddressType.Y, 0x5},
                    {FxAddressType.T, 0x6},
                    {FxAddressType.M, 0x8},
                    {FxAddressType.C, 0xE},
                }
            },
            {
                FxType.FX1N,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.Y, 0xC},
                    {FxAddressType.X, 0x12},
                    {FxAddressType.S, 0x14},
                    {FxAddressType.T, 0x10},
                    {FxAddressType.M, 0x0},
                    {FxAddressType.C, 0xF},
                }
            },
            {
                FxType.FX2N,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.Y, 0xC},
                    {FxAddressType.X, 0x12},
                    {FxAddressType.S, 0x14},
                    {FxAddressType.T, 0x10},
                    {FxAddressType.M, 0x0},
                    {FxAddressType.C, 0xF},
                }
            },
            {
                FxType.FX3U,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.Y, 0x5E},
                    {FxAddressType.X, 0x65},
                    {FxAddressType.S, 0x67},
                    {FxAddressType.T, 0x63},
                    {FxAddressType.M, 0x40},
                    {FxAddressType.C, 0x62},
                    {FxAddressType.D, 0x4000},
                    {FxAddressType.CC, 0xA00},
                    {FxAddressType.TC, 0x1000},
                }
            }

        };
        /// <summary>
        /// Word table: every row lists X, Y, S, T, M, C, D, CC and TC, and only FX3U adds CC200 and
        /// R. FX0N/FX1S and FX1N/FX2N again share identical values. FX3U repeats the FX1N/FX2N
        /// values for T, C, D, CC and TC and differs in X, Y, S and M.
        /// </summary>
        static internal Dictionary<FxType, Dictionary<FxAddressType, int>> FxAddrWord = new Dictionary<FxType, Dictionary<FxAddressType, int>>()
        {
            {
                FxType.FX0N,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.X, 0x80},
                    {FxAddressType.Y, 0xA0},
                    {FxAddressType.S, 0x0},
                    {FxAddressType.T, 0xC0},
                    {FxAddressType.M, 0x100},
                    {FxAddressType.C, 0x1C0},
                    {FxAddressType.D, 0x1000},
                    {FxAddressType.CC, 0xA0},
                    {FxAddressType.TC, 0x800},
                }
            },
            {
                FxType.FX1S,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.X, 0x80},
                    {FxAddressType.Y, 0xA0},
                    {FxAddressType.S, 0x0},
                    {FxAddressType.T, 0xC0},
                    {FxAddressType.M, 0x100},
                    {FxAddressType.C, 0x1C0},
                    {FxAddressType.D, 0x1000},
                    {FxAddressType.CC, 0xA0},
                    {FxAddressType.TC, 0x800},
                }
            },
            {
                FxType.FX1N,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.X, 0x240},
                    {FxAddressType.Y, 0x180},
                    {FxAddressType.S, 0x280},
                    {FxAddressType.T, 0x200},
                    {FxAddressType.M, 0x0},
                    {FxAddressType.C, 0x1E0},
                    {FxAddressType.D, 0x4000},
                    {FxAddressType.CC, 0xA00},
                    {FxAddressType.TC, 0x1000},
                }
            },
            {
                FxType.FX2N,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.X, 0x240},
                    {FxAddressType.Y, 0x180},
                    {FxAddressType.S, 0x280},
                    {FxAddressType.T, 0x200},
                    {FxAddressType.M, 0x0},
                    {FxAddressType.C, 0x1E0},
                    {FxAddressType.D, 0x4000},
                    {FxAddressType.CC, 0xA00},
                    {FxAddressType.TC, 0x1000},
                }
            },
            {
                FxType.FX3U,
                new Dictionary<FxAddressType, int>(){
                    {FxAddressType.X, 0x8CA0},
                    {FxAddressType.Y, 0x8BC0},
                    {FxAddressType.S, 0x8CE0},
                    {FxAddressType.T, 0x200},
                    {FxAddressType.M, 0x8800},
                    {FxAddressType.C, 0x1E0},
                    {FxAddressType.D, 0x4000},
                    {FxAddressType.CC, 0xA00},
                    {FxAddressType.CC200, 0xC00},
                    {FxAddressType.TC, 0x1000},
                    {FxAddressType.R, 0x60000},
                }
            }
        };
    }

}
