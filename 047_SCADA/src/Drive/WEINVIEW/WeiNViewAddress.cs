/*
 * Maps HMI area names to register-area settings and turns area-relative addresses into one address
 * space. LW and RW both map to area HR with the same layout, and RW is told apart only by the
 * 10000 offset from GetHMIAddress.
 */
using System.Collections.Generic;

namespace SCADA.Drive.WEINVIEW
{
    class WeiNViewAddress
    {

        /// <summary>
        /// RW addresses are shifted by 10000 so they land past the LW range. For example, RW 0
        /// becomes 10000. Other areas pass through unchanged.
        /// </summary>
        internal static int GetHMIAddress(string areaName, int address)
        {
            if (areaName == "RW")
            {
                return address + 10000;
            }
            return address;
        }

        /// <summary>
        /// LB is a bit area read up to 800 at a time. LW and RW are word areas read up to 100 at a
        /// time. Their byte order is AB within a word and CDAB for four-byte values, so the two
        /// words swap.
        /// </summary>
        internal static Dictionary<string, RegArea> HMIAreaMap=new Dictionary<string, RegArea>()
        {
            {"LB",new RegArea(){AreaName="C",AreaDescription="01 Read Coils (0x)",AddressWidth= AddressWidth.AddressLayoutBit, RegDataType= RegDataType.Bit,
                OnceReadCnt=800,RegRanges=new List<RegRange>(){new RegRange(0,65535)} } },
            {"LW",new RegArea(){AreaName="HR",AreaDescription="",AddressWidth= AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB,
                OCTByteSeq=OCTByteSeq.ABCDEFGH,OnceReadCnt=100,RegRanges=new List<RegRange>(){new RegRange(0,65535)} } },
                    {"RW",new RegArea(){AreaName="HR",AreaDescription="",AddressWidth= AddressWidth.AddressLayoutInt16,RegDataType= RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB,
                OCTByteSeq=OCTByteSeq.ABCDEFGH,OnceReadCnt=100,RegRanges=new List<RegRange>(){new RegRange(0,65535)} } },
        };
    }
}
