/*
 * Translates PLC tag addresses into Modbus addresses. XinJieAddressShift holds inclusive address
 * ranges for each PLC type and address type, each range paired with the Modbus address of its
 * first element, and GetXinJieAddress scans those ranges and adds the offset. XinJieAreaMap
 * separately gives each address type the Modbus area it is read or written through: coil area C
 * for the bit types and holding-register area HR for the word types. The CreateCmd methods of
 * XinJieRtu and XinJieASCII call both, so a tag type works only if it has an entry in each table.
 */
using System;
using System.Collections.Generic;


namespace SCADA.Drive.XinJie
{

   /// <summary>
   /// Both tables are static fields filled once by their initializers. They are shared by every
   /// driver instance, whatever its connection or device address.
   /// </summary>
   public static class XinJieAddress
    {
        /// <summary>
        /// Returns the Modbus address for a PLC address. For XD, X and 4100, the range 4096..5119
        /// holds the address, so the result is 20736 + 4100 - 4096 = 20740. For D 100, the range
        /// 0..20479 starts at 0, giving 100. A PLC type or address type absent from the table
        /// throws KeyNotFoundException from the indexer before any range is checked.
        /// </summary>
        internal static int GetXinJieAddress(XinJieTypes xinJieTypes, XinJieAddressType addressType, int address)
        {
            // Ranges are tried in the dictionary's enumeration order and the first match wins.
            // Within each address type the listed ranges do not overlap, so at most one can match.
            foreach (KeyValuePair<RegRange, int> item in XinJieAddressShift[xinJieTypes][addressType])
            {
                // Both ends are inclusive, so X 64 is still inside 0..64 and maps to 20480 + 64 =
                // 20544, while X 65 matches no range.
                if (item.Key.Min <= address && item.Key.Max >= address)
                {
                    // The distance from the range start is kept as is. For example, ID 10005 falls
                    // in 10000..11600 and becomes 20736 + 5 = 20741.
                    return item.Value + address - item.Key.Min;
                }
            }
            // Addresses in the gaps between ranges, such as X 100, or beyond the last range end
            // here with a plain Exception.
            throw new Exception("信捷 地址没有找到");
        }


        /// <summary>
        /// As initialized, only XD is listed, so GetXinJieAddress fails for any other XinJieTypes
        /// value. Bit types and word types reuse the same numbers: M and D both start at 0, and X
        /// and ID both start at 20480 with the same sub-offsets. This does not clash, because
        /// XinJieAreaMap sends bit types to the coil area and word types to the holding-register
        /// area, two separate Modbus address spaces. Within one space the blocks follow each other:
        /// M covers 0..20479 and X starts at 20480, and HM 10 maps to 49408 + 10 = 49418.
        /// </summary>
        internal static Dictionary<XinJieTypes, Dictionary<XinJieAddressType, Dictionary<RegRange, int>>> XinJieAddressShift = new()
        {
            {XinJieTypes.XD,new ()
                {
                    {XinJieAddressType.M ,new(){{new RegRange(0,20479),0 } } },
                    {XinJieAddressType.X ,new(){{new RegRange(0,64),20480 },{new RegRange(4096,5119),20736 },{new RegRange(8192,8319),22736 },{new RegRange(12288,12351),23536 } } },
                    {XinJieAddressType.Y ,new(){{new RegRange(0,64),24576 },{new RegRange(4096,5119),24832 },{new RegRange(8192,8319),26832 },{new RegRange(12288,12351),27632 } } },
                    {XinJieAddressType.S ,new(){{new RegRange(0,7999),28672 } } },
                    {XinJieAddressType.SM ,new(){{new RegRange(0,4095),36864 } } },
                    {XinJieAddressType.T ,new(){{new RegRange(0,4095),40960 } } },
                    {XinJieAddressType.C ,new(){{new RegRange(0,4095),45056 } } },
                    {XinJieAddressType.ET ,new(){{new RegRange(0,39),49152 } } },
                    {XinJieAddressType.SEM ,new(){{new RegRange(0,127),49280 } } },
                    {XinJieAddressType.HM ,new(){{new RegRange(0,6143),49408 } } },
                    {XinJieAddressType.HS ,new(){{new RegRange(0,999),55552 } } },
                    {XinJieAddressType.HT ,new(){{new RegRange(0,1023),57600 } } },
                    {XinJieAddressType.HC ,new(){{new RegRange(0,1023),58624 } } },
                    {XinJieAddressType.HSC ,new(){{new RegRange(0,39),59648 } } },
                    {XinJieAddressType.D ,new() {{ new RegRange(0,20479),0} } },
                    {XinJieAddressType.ID ,new() {{ new RegRange(0,99),20480}, { new RegRange(10000,11600),20736} , { new RegRange(20000,20199),22736}, { new RegRange(30000,30099),23536} } },
                    {XinJieAddressType.QD ,new() {{ new RegRange(0,99),24576}, { new RegRange(10000,11600),24832} , { new RegRange(20000,20199),26832}, { new RegRange(30000,30099),27632} } },
                    {XinJieAddressType.SD ,new() {{ new RegRange(0,4095),28672 } } },
                    {XinJieAddressType.TD ,new() {{ new RegRange(0,4095),32768 } } },
                    {XinJieAddressType.CD ,new() {{ new RegRange(0,4095),36864 } } },
                    {XinJieAddressType.ETD ,new() {{ new RegRange(0,4095),40960 } } },
                    {XinJieAddressType.HD ,new() {{ new RegRange(0,6143), 41088} } },
                    {XinJieAddressType.HSD ,new() {{ new RegRange(0,1023), 47232} } },
                    {XinJieAddressType.HTD ,new() {{ new RegRange(0,1023), 48256} } },
                    {XinJieAddressType.HCD ,new() {{ new RegRange(0,1023), 49280} } },
                    {XinJieAddressType.HSCD ,new() {{ new RegRange(0,1023), 50304} } },
                    {XinJieAddressType.FD ,new() {{ new RegRange(0,8191), 50368} } },
                    {XinJieAddressType.SFD ,new() {{ new RegRange(0,4095), 58560} } },
                    {XinJieAddressType.FS ,new() {{ new RegRange(0,47), 62656} } },
                }
            }
        };


        /// <summary>
        /// Each address type gets its own RegArea instance, which CreateCmd passes to the Modbus
        /// command as its area. Every bit type uses area name C, bit width and OnceReadCnt 800.
        /// Every word type uses area HR, 16-bit width and OnceReadCnt 50, with byte order AB for
        /// 16-bit values, CDAB (the two words swapped) for 32-bit values, and ABCDEFGH for 64-bit
        /// values. Each area admits the whole 0..65535 Modbus range, while the PLC-side limits come
        /// from the ranges in XinJieAddressShift.
        /// </summary>
        internal static Dictionary<XinJieAddressType, RegArea> XinJieAreaMap = new()
        {
                {XinJieAddressType.M,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.X,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.Y,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.S,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.SM,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.T,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.C,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.ET,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.SEM,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HM,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HS,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HT,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HC,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HSC,new RegArea{AreaName="C", AreaDescription="01 Read Coils (0x)", AddressWidth=AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit,
                    OnceReadCnt = 800, RegRanges=new(){new(0,65535) } } },



                {XinJieAddressType.D,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.ID,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.QD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.SD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.TD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.CD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.ETD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HSD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HTD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HCD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
                {XinJieAddressType.HSCD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },




            {XinJieAddressType.FD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
            {XinJieAddressType.SFD,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                    OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
            {XinJieAddressType.FS,new RegArea {AreaName="HR", AreaDescription="03 Read Holding Register(4x)", AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word,
                OnceReadCnt = 50, TowByteSeq=TowByteSeq.AB, FourByteSeq=FourByteSeq.CDAB, OCTByteSeq=OCTByteSeq.ABCDEFGH, RegRanges=new(){new(0,65535) } } },
        };

    }
}
