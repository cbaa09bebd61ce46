/*
 * Holds the settings for one register area: its name, description, parent area, register ranges,
 * read-only flag, and the byte orders, data type and address format used for it. Several of these
 * start with defaults: CDAB four-byte order, EFGJABCD eight-byte order, a read count of 100, byte
 * address layout and DEC address type. The only logic is in ParentRegArea's getter, which makes an
 * area with no parent its own parent the first time it is read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 地址配置信息
    /// </summary>
    public class RegArea
    {
        /// <summary>
        /// 父级区域，如果为null则表示该区域是根
        /// </summary>
        private RegArea _ParentRegArea;

        /// <summary>
        /// 区域名
        /// </summary>
        private string _AreaName;

        /// <summary>
        /// 区域描述
        /// </summary>
        private string _AreaDescription;
        /// <summary>
        /// 只读属性
        /// </summary>
        public bool IsReadOnly = false;
        /// <summary>
        /// 通道寄存器范围
        /// </summary>
        public List<RegRange> RegRanges { set; get; }
        /// <summary>
        /// 父级区域，如果为null则表示该区域是根
        /// </summary>
        public RegArea ParentRegArea
        {
            set
            {
                // RegArea does not overload the equality operator, so this is a reference
                // comparison, and the assignment is skipped only when the same object is passed in
                // again.
                if (value != _ParentRegArea)
                {
                    _ParentRegArea = value;
                }
            }
            get
            {
                // The getter also writes: an unset parent is replaced by this area itself, so
                // callers never receive null. A root area therefore shows up as ParentRegArea
                // being the area itself, and assigning null just resets it until the next read.
                return _ParentRegArea ?? (_ParentRegArea = this);
            }
        }
        
        /// <summary>
        /// 区域名
        /// </summary>
        public string AreaName
        {
            set
            {
                // For strings, != compares values, so assigning an equal string with a different
                // reference changes nothing.
                if (value != _AreaName)
                {
                    _AreaName = value;
                }
            }
            get
            {
                return _AreaName;
            }
        }

        /// <summary>
        /// 区域描述
        /// </summary>
        public string AreaDescription
        {
            set
            {
                if (value != _AreaDescription)
                {
                    _AreaDescription = value;
                }
            }
            get
            {
                return _AreaDescription;
            }
        }

        /// <summary>
        /// 双字节序列
        /// </summary>
        public TowByteSeq TowByteSeq { get; set; }
        /// <summary>
        /// ASCII 双字节序列
        /// </summary>
        public TowByteSeq ASCIITowByteSeq { set; get; }
        /// <summary>
        /// ASCII 四字节序列
        /// </summary>
        public FourByteSeq ASCIIFourByteSeq { set; get; }
        /// <summary>
        /// 四字节序列:默认为CDAB
        /// </summary>
        public FourByteSeq FourByteSeq { get; set; } = FourByteSeq.CDAB;
        /// <summary>  
        /// 8字，默认EFGJABCD
        /// </summary>
        public OCTByteSeq OCTByteSeq { set; get; } = OCTByteSeq.EFGJABCD;
        /// <summary>
        /// 初始化读取长度:不能多于一次能读取的长度
        /// </summary>
        public int OnceReadCnt { set; get; } = 100;

        /// <summary>
        /// 寄存器数据格式：指定地址范围内的数据格式
        /// </summary>
        public RegDataType RegDataType { set; get; }

        /// <summary>
        /// 寄存器地址宽度
        /// </summary>
        public AddressWidth AddressWidth { set; get; } = AddressWidth.AddressLayoutByte;

        /// <summary>
        /// 地址类型：默认DEC
        /// </summary>
        public AddressType AddressType { set; get; } = AddressType.DEC;
    }
}
