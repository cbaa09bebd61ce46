/*
 * Maps small ushort quality codes to uint OPC UA quality values and back, using one static
 * dictionary. Forward lookups go by key, reverse lookups scan the values, and each direction has a
 * fallback for unknown input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    /// <summary>
    /// 品质戳转换帮助类
    /// </summary>
    public class QualityStampConvertHelper
    {
        /// <summary>
        /// Keys 0, 2 and 8 share a value, as do keys 3, 4 and 5, so the mapping is not one-to-one.
        /// </summary>
        private static Dictionary<ushort, uint> _qualityDics = new Dictionary<ushort, uint>()
        {
            { 0, 0x40000000},//最佳品质
            { 1,0x00000000},//可用品质
            { 2,0x40000000},//默认值的Good
            { 3,0x80000000},//默认值的Bad
            { 4,0x80000000},//未连接Bad
            { 5,0x80000000},//设备故障Bad
            { 6,0x80050000},//最后可用值Bad
            { 7,0x808B0000},//采集值超限Bad
            { 8,0x40000000}//强制值Good
        };

        
        /// <summary>
        /// 获取SMDC的数据质量戳值
        /// </summary>
        /// <param name="opcuaDataQuality">OPCUA数据质量标签值</param> 
        /// <returns></returns>
        public static ushort GetMELLARIADataQuality(uint opcuaDataQuality)
        {
            if (_qualityDics.ContainsValue(opcuaDataQuality))
            {
                // When a value is shared, the key returned is whichever matching entry the
                // dictionary enumerates first, so converting a code forward and back can give a
                // different code.
                return _qualityDics.Where(t => t.Value == opcuaDataQuality).FirstOrDefault().Key;
            }
            else
            {
                // Code 3 maps forward to 0x80000000, the same value used as the fallback in
                // GetOPCUAServerDataQuality.
                return (ushort)0x03;//对应的值无（此处返回默认值bad，0x8000 0000）
            }
        }

        /// <summary>
        /// 获取OPCUA的数据质量戳值 
        /// </summary>
        /// <param name="mellariaDataQuality">SMDC数据质量标签值</param> 
        /// <returns></returns>
        public static uint GetOPCUAServerDataQuality(UInt16 mellariaDataQuality)
        {
            if (_qualityDics.ContainsKey(mellariaDataQuality))
            {
                return _qualityDics[mellariaDataQuality];
            }
            else
            {
                return 0x80000000;//bad
            }
        }
    }
}
