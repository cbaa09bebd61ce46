/*
 * Converts a PLC element address, given as PLC model plus area type plus element number, into a
 * flat address number, and describes how each area type is read. GetDVPAddress looks up the offset
 * table for the model and area in DVPAddressShift. It finds the range that holds the element
 * number and rebases the number onto that range's start. DVPAreaMap is a separate table keyed only
 * by area type. Both PLC models share it, and it pairs each area type with a RegArea: bit-wide
 * coil or discrete-input reads of 800 at a time, or 16-bit holding-register reads of 50 at a time
 * with CDAB four-byte order. Both tables are static fields shared by every caller.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.DVP
{
    /// <summary>
    /// Holds the static address tables and the lookup over them; it has no instance state.
    /// </summary>
    public class DVPAddress
    {
        /// <summary>
        /// Result is base + (address - range.Min) for the first range with Min &lt;= address &lt;=
        /// Max, both bounds inclusive. Example: DVP, M, 1600 falls in 1536..4095 with base 45056,
        /// giving 45056 + 1600 - 1536 = 45120; DVP, D, 100 gives 4096 + 100 = 4196.
        /// </summary>
        internal static int GetDVPAddress(DetalPLCTypes dVPTypes, DVPAddressType addressType, int address)
        {
            // Both indexers throw KeyNotFoundException when the model has no table or the area
            // type is absent for that model, for example SM or E under DVP.
            foreach (var d in DVPAddressShift[dVPTypes][addressType])
            {
                // Within each area table the ranges do not overlap, so dictionary enumeration
                // order cannot change which entry matches.
                if (d.Key.Min <= address && d.Key.Max >= address)
                {
                    // Example for the upper split of D: DVP D 11999 gives 36864 + 11999 - 4096 =
                    // 44767.
                    return d.Value + address - d.Key.Min;
                }
            }

            // Reached for a negative address or one above every range of the area, such as DVP X
            // 256 or AH500 E 32.
            throw new Exception("PLC 地址没有找到");
        }

        /// <summary>
        /// Per model and area type, maps each inclusive element range to the flat address of its
        /// first element. T and TC share one base, and so do C and CC, so both names of a pair
        /// resolve to the same number; DVPAreaMap then decides whether that number is read as a
        /// coil or as a holding register. Under DVP, M and D are split into two ranges whose flat
        /// addresses are not contiguous: M 0..1535 maps to 2048..3583, while M 1536..4095 jumps to
        /// 45056..47615. Under AH500, M and D both start at 0 but land in different read areas.
        /// </summary>
        internal static Dictionary<DetalPLCTypes, Dictionary<DVPAddressType, Dictionary<RegRange, int>>> DVPAddressShift = new Dictionary<DetalPLCTypes, Dictionary<DVPAddressType, Dictionary<RegRange, int>>>
        {
            {
                DetalPLCTypes.DVP, new Dictionary<DVPAddressType, Dictionary<RegRange, int>>
                {
                    {
                        DVPAddressType.S, new Dictionary<RegRange, int>
                        {
                            { new RegRange(0, 1023), 0  }
                        }
                    },
                    {
                        DVPAddressType.X,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),1024 }
                        }
                    },
                    {
                        DVPAddressType.Y,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),1280 }
                        }
                    },
                    {
                        DVPAddressType.T,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),1536 }
                        }
                    },
                    {
                        DVPAddressType.TC,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),1536 }
                        }
                    },
                    {
                        DVPAddressType.M,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,1535),2048 },
                            { new RegRange(1536,4095),45056 }
                        }
                    },
                    {
                        DVPAddressType.C,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),3584 }
                        }
                    },
                    {
                        DVPAddressType.CC,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),3584 }
                        }
                    },
                    {
                        DVPAddressType.D,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,4095),4096 },
                            { new RegRange(4096,11999),36864 }
                        }
                    }
                }
            },
            {
                DetalPLCTypes.AH500, new Dictionary<DVPAddressType, Dictionary<RegRange, int>>
                {
                    {
                        DVPAddressType.X,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),24576 }
                        }
                    },
                    {
                        DVPAddressType.Y,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,255),40960 }
                        }
                    },
                    {
                        DVPAddressType.M,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,8191),0 },
                        }
                    },
                    {
                        DVPAddressType.SM,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),16384 }
                        }
                    },
                    {
                        DVPAddressType.SR,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),49152 }
                        }
                    },
                    {
                        DVPAddressType.D,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,32767),0 },
                        }
                    },
                    {
                        DVPAddressType.S,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),20480 },
                        }
                    },
                    {
                        DVPAddressType.T,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),57344 }
                        }
                    },
                    {
                        DVPAddressType.TC,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),57344 }
                        }
                    },
                    {
                        DVPAddressType.C,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),61440 }
                        }
                    },
                    {
                        DVPAddressType.CC,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,2047),61440 }
                        }
                    },
                    {
                        DVPAddressType.E,new Dictionary<RegRange, int>
                        {
                            { new RegRange(0,31),65024 }
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Keyed by area type alone, so DVP and AH500 addresses of the same type use the same read
        /// settings. Every area spans 0..65535, the full 16-bit space the flat addresses from
        /// GetDVPAddress fall into. X is the only discrete-input area. M, S, C, T and Y use
        /// bit-wide coil reads. The counter and timer value types CC and TC, along with D, SR and
        /// E, use 16-bit holding-register reads.
        /// </summary>
        internal static Dictionary<DVPAddressType, RegArea> DVPAreaMap = new Dictionary<DVPAddressType, RegArea>
        {
            { DVPAddressType.M,new RegArea()
            {
                AreaName = "C",
                AreaDescription = "01 Read Coils (0x)",
                AddressWidth = AddressWidth._1,
                RegDataType = RegDataType._1,
                OnceReadCnt = 800,
                RegRanges = new List<RegRange>()
                {
                    new RegRange(0,65535)
                }
            }
            },
            {
                DVPAddressType.S, new RegArea()
                {
                    AreaName = "C",
                    AreaDescription = "01 Read Coils (0x)",
                    AddressWidth = AddressWidth._1,
                    RegDataType = RegDataType._1,
                    OnceReadCnt = 800,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.C,new RegArea()
                {
                    AreaName = "C",
                    AreaDescription = "01 Read Coils (0x)",
                    AddressWidth = AddressWidth._1,
                    RegDataType = RegDataType._1,
                    OnceReadCnt = 800,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.CC,new RegArea()
                {
                    AreaName = "HR",
                    AreaDescription = "03 Read Holding Register(4x)",
                    AddressWidth = AddressWidth._16,
                    TowByteSeq = TowByteSeq.AB,
                    RegDataType = RegDataType._16,
                    OnceReadCnt = 50,
                    FourByteSeq = FourByteSeq.CDAB,
                    OCTByteSeq = OCTByteSeq.ABCDEFGH,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.T,new RegArea()
                {
                    AreaName = "C",
                    AreaDescription = "01 Read Coils (0x)",
                    AddressWidth = AddressWidth._1,
                    RegDataType = RegDataType._1,
                    OnceReadCnt = 800,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.TC,new RegArea()
                {
                    AreaName = "HR",
                    AreaDescription = "03 Read Holding Register(4x)",
                    AddressWidth = AddressWidth._16,
                    TowByteSeq = TowByteSeq.AB,
                    RegDataType = RegDataType._16,
                    OnceReadCnt = 50,
                    FourByteSeq = FourByteSeq.CDAB,
                    OCTByteSeq = OCTByteSeq.ABCDEFGH,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.X,new RegArea()
                {
                    AreaName = "DI",
                    AreaDescription = "02 Discrete Inputs (1x)",
                    AddressWidth = AddressWidth._1,
                    RegDataType = RegDataType._1,
                    OnceReadCnt = 800,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.Y,new RegArea()
                {
                    AreaName = "C",
                    AreaDescription = "01 Read Coils (0x)",
                    AddressWidth = AddressWidth._1,
                    RegDataType = RegDataType._1,
                    OnceReadCnt = 800,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.D,new RegArea()
                {
                    AreaName = "HR",
                    AreaDescription = "03 Read Holding Register(4x)",
                    AddressWidth = AddressWidth._16,
                    TowByteSeq = TowByteSeq.AB,
                    RegDataType = RegDataType._16,
                    OnceReadCnt = 50,
                    FourByteSeq = FourByteSeq.CDAB,
                    OCTByteSeq = OCTByteSeq.ABCDEFGH,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.SR,new RegArea()
                {
                    AreaName = "HR",
                    AreaDescription = "03 Read Holding Register(4x)",
                    AddressWidth = AddressWidth._16,
                    TowByteSeq = TowByteSeq.AB,
                    RegDataType = RegDataType._16,
                    OnceReadCnt = 50,
                    FourByteSeq = FourByteSeq.CDAB,
                    OCTByteSeq = OCTByteSeq.ABCDEFGH,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            },
            {
                DVPAddressType.E,new RegArea()
                {
                    AreaName = "HR",
                    AreaDescription = "03 Read Holding Register(4x)",
                    AddressWidth = AddressWidth._16,
                    TowByteSeq = TowByteSeq.AB,
                    RegDataType = RegDataType._16,
                    OnceReadCnt = 50,
                    FourByteSeq = FourByteSeq.CDAB,
                    OCTByteSeq = OCTByteSeq.ABCDEFGH,
                    RegRanges = new List<RegRange>()
                    {
                        new RegRange(0,65535)
                    }
                }
            }
        };
    }
}
