/*
 * Translates Delta PLC area and index pairs into Modbus addresses and chooses the Modbus data area
 * for each PLC area. GetDVPAddress looks up the CPU family and area in DVPAddressShift, finds the
 * range holding the index, and offsets from that range's base. DVPAreaMap is independent of CPU
 * family. It assigns each area to coils, discrete inputs or holding registers, along with the
 * batch size and byte order used when reading. Both tables are consulted together whenever a
 * command or poll package is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.Delta
{
    public static class DVPAddress
    {
        /// <summary>
        /// Ranges are scanned in order and the first one containing the index wins. The result is
        /// base + (index − range start); for example, DVPEX2 D4200 gives 0x9000 + 4200 − 4096 =
        /// 36968. A family or area missing from the table makes the dictionary indexer throw
        /// KeyNotFoundException, as with SM on DVPEX2. An index outside every range throws the
        /// generic Exception below.
        /// </summary>
        internal static int GetDVPAddress(DVPTypes dVPTypes, DVPAddressType addressType, int address)
        {
            foreach (var item in DVPAddressShift[dVPTypes][addressType])
            {

                if (item.Key.Min <= address && item.Key.Max >= address)
                {
                    return item.Value + address - item.Key.Min;
                }
            }
            throw new Exception("DVP 地址没有找到");
        }

        /// <summary>
        /// Maps CPU family, then area, then index range to its base Modbus address. RegRange is
        /// used here only as an enumerated entry, never as a lookup key, so its equality has no
        /// effect.
        /// </summary>
        internal static Dictionary<DVPTypes, Dictionary<DVPAddressType, Dictionary<RegRange, int>>> DVPAddressShift = new Dictionary<DVPTypes, Dictionary<DVPAddressType, Dictionary<RegRange, int>>>()
        {
            [DVPTypes.DVPEX2] = new Dictionary<DVPAddressType, Dictionary<RegRange, int>>() {
                [DVPAddressType.S] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,1023)] = 0,

                },
                [DVPAddressType.X] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0400, // 01024


                },
                [DVPAddressType.Y] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0500,// 01280

                },

                [DVPAddressType.T] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0600,// H0600

                },
                [DVPAddressType.TC] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0600,// H0600

                },
                 [DVPAddressType.M] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,1535)] = 0x800,
                    [new RegRange(1536,10000)] = 0xB000,
                },
                [DVPAddressType.C] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0E00,// 3584
                },
                [DVPAddressType.CC] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x0E00,// 3584
                },
                [DVPAddressType.D] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,4095)] = 0x1000,//  04096
                    [new RegRange(4096,36864)] = 0x9000,
                },
            },
            [DVPTypes.AH500] = new Dictionary<DVPAddressType, Dictionary<RegRange, int>>() {
                [DVPAddressType.X] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0x6000,
                },
                [DVPAddressType.Y] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,255)] = 0xA000,
                },
                [DVPAddressType.M] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,8191)] = 0,
                },
                [DVPAddressType.SM] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0x4000
                },
                [DVPAddressType.SR] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0xC000
                },
                [DVPAddressType.D] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,32767)] = 0,
                },
                [DVPAddressType.S] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0x5000,
                },
                [DVPAddressType.T] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0xE000
                },
                [DVPAddressType.TC] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0xE000
                },
                [DVPAddressType.C] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0xF000
                },
                [DVPAddressType.CC] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,2047)] = 0xF000
                },
                [DVPAddressType.E] = new Dictionary<RegRange, int>() {
                    [new RegRange(0,31)] = 0xFE00
                },

            },
        };

        /// <summary>
        /// Bit areas map to coils (function 01), except X, which maps to discrete inputs (02). Word
        /// areas map to holding registers (03). Bit areas batch up to 800 points per read, word
        /// areas up to 50, and word areas combine 32-bit values with word order CDAB.
        /// </summary>
        internal static Dictionary<DVPAddressType, RegArea> DVPAreaMap = new Dictionary<DVPAddressType, RegArea>() {

            [DVPAddressType.M] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.SM] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.S] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.C] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.CC] = new RegArea() { AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 50, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.ABCDEFGH, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.T] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.TC] = new RegArea() { AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 50, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.ABCDEFGH, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.X] = new RegArea() { AreaName = "DI", AreaDescription = "02 Discrete Inputs (1x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.Y] = new RegArea() { AreaName = "C", AreaDescription = "01 Read Coils (0x)", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 800, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.D] = new RegArea() { AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 50, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.ABCDEFGH, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.SR] = new RegArea() { AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 50, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.ABCDEFGH, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
            [DVPAddressType.E] = new RegArea() { AreaName = "HR", AreaDescription = "03 Read Holding Register(4x)", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 50, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.ABCDEFGH, RegRanges = new List<RegRange>() { new RegRange(0, 65535) } },
        };

    }
}
