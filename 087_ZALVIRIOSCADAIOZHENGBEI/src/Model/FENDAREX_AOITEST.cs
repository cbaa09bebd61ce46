/*
 * Describes the tag set for one AOI inspection record. The device looks tags up by a 正检 or 背检
 * prefix, an underscore and the CSV header text, and those texts match the class and property
 * descriptions here, such as 时间 and ID. It writes each cell of a new CSV row to the tag for its
 * header, after removing any '|' from the header. Apart from CREATETIME, every value is a string
 * and keeps the raw CSV text.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.ZHENGBEI.Model
{
    /// <summary>
    /// This class and its subclass carry the same TagRegister text and differ only in Description,
    /// which matches the 正检/背检 prefix the device passes as Type.
    /// </summary>
    [TagRegister("AOI正背检"), Description("正检")]
    public class FENDAREX_AOITEST
    {
        /// <summary>
        /// The device writes the full path of the CSV being parsed here before reading any of its
        /// rows, so it names the file even when parsing then fails.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        /// <summary>
        /// Cleared to an empty string when a file is picked up, and set to "OK" only after the
        /// whole file parses without an exception, so an empty value marks a failed parse.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }

        /// <summary>
        /// The device pushes the 时间 cell here and later reads it back with Convert.ToDateTime to
        /// compare with the stored parse time. The file's time text must therefore parse under the
        /// current culture.
        /// </summary>
        [Description("时间")]
        public System.DateTime CREATETIME { get; set; }
        /// <summary>
        /// After a file is parsed, this value is converted with Convert.ToInt32 into the saved
        /// cursor, so the ID column must hold integer text. It is also compared as text with the
        /// stored cursor to skip a row that was already pushed.
        /// </summary>
        [Description("ID")]
        public string ID { get; set; }
        [Description("质量")]
        public string ZL { get; set; }
        [Description("颜色")]
        public string COLOR { get; set; }
        [Description("降级")]
        public string DEMOTION { get; set; }
        [Description("X坐标")]
        public string X_LOCATION { get; set; }
        [Description("Y坐标")]
        public string Y_LOCATION { get; set; }
        /// <summary>
        /// Each property from here to the end maps to one CSV column and is pushed unchanged as
        /// text; no count or measurement is parsed or range-checked in this code.
        /// </summary>
        [Description("Mark点漏浆数量")]
        public string MARK_DRIP { get; set; }
        [Description("Mark点缺失数量")]
        public string MARK_LOSS { get; set; }
        [Description("边框线外漏浆数量")]
        public string FRAME_DRIP { get; set; }
        [Description("电极漏浆数量")]
        public string ELECTRODE_DRIP { get; set; }
        [Description("混片Mark缺失数量")]
        public string MIX_MARK_LOSS { get; set; }
        [Description("激光十字架数量")]
        public string SE_CROSS_NUMBER { get; set; }
        [Description("细栅节点数量")]
        public string XISHAN_NODE { get; set; }
        [Description("线外漏浆数量")]
        public string XIANWAI_DRIP { get; set; }
        [Description("斜边框线粗数量")]
        public string FRAME_NUMBER { get; set; }
        [Description("主栅粗线漏浆数量")]
        public string ZHUSHAN_DRIP { get; set; }
        [Description("边缘色斑数量")]
        public string EDGE_STAIN { get; set; }
        [Description("彩虹片数量")]
        public string CAIHONG_NUMBER { get; set; }
        [Description("穿孔数量")]
        public string HOLE_NUMBER { get; set; }
        [Description("大饼片数量")]
        public string PANCAKE_NUMBER { get; set; }
        [Description("过刻数量")]
        public string GRAVE_NUMBER { get; set; }
        [Description("浆料脏污数量")]
        public string SIZE_DIRTY_NUMBER { get; set; }
        [Description("蓝斑数量")]
        public string BULE_SPOT_NUMBER { get; set; }
        [Description("栾晶片数量")]
        public string LUAN_WAFER_NUMBER { get; set; }
        [Description("浅划痕数量")]
        public string SHALLOW_NUMBER { get; set; }
        [Description("绕度数量")]
        public string AROUND_NUMBER { get; set; }
        [Description("色斑数量")]
        public string STAIN_NUMBER { get; set; }
        [Description("色差数量")]
        public string COLOR_LOSS { get; set; }
        [Description("水印数量")]
        public string WATER_MARK { get; set; }
        [Description("吸盘印数量")]
        public string SUCKER_MARK { get; set; }
        [Description("药残数量")]
        public string YAOCAN_NUMBER { get; set; }
        [Description("脏污数量")]
        public string DIRTY_NUMBER { get; set; }
        [Description("崩边数量")]
        public string BENGBIAN_NUMBER { get; set; }
        [Description("边缘漏浆数量")]
        public string EDGE_DRIP_NUMBER { get; set; }
        [Description("边缘油污数量")]
        public string EDGE_OIL_NUMBER { get; set; }
        [Description("二次印刷数量")]
        public string DOUBLE_MARK { get; set; }
        [Description("亮边数量")]
        public string BRIGHT_NUMBER { get; set; }
        [Description("缺角数量")]
        public string LOSS_HORN_NUMBER { get; set; }
        [Description("烧焦数量")]
        public string BURNS_NUMBER { get; set; }
        [Description("完整片标志数量")]
        public string COMPLETE_NUMBER { get; set; }
        [Description("单根线粗数量")]
        public string SINGLE_NUMBER { get; set; }
        [Description("发白线粗数量")]
        public string WHITE_NUMBER { get; set; }
        [Description("密集粗点数量")]
        public string DENSE_NUMBER { get; set; }
        [Description("线痕1数量")]
        public string XIANHEN1_NUMBER { get; set; }
        [Description("虚印数量")]
        public string VOID_MARK_NUMBER { get; set; }
        [Description("氧化数量")]
        public string OXIDIZE_NUMBER { get; set; }
        [Description("栅线粗细不均数量")]
        public string SHANXIAN_NUMBER { get; set; }
        [Description("主栅线粗数量")]
        public string ZHUSHAN_XIANCHU_DRIP { get; set; }
        [Description("电极缺失数量")]
        public string ELECTRODE_LOSS_NUMBER { get; set; }
        [Description("方向异常片数量")]
        public string FX_YC_NUMBER { get; set; }
        [Description("混片大电极数量")]
        public string MIX_DDJ_NUMBER { get; set; }
        [Description("鱼叉断数量")]
        public string YCD_NUMBER { get; set; }
        [Description("主栅断数量")]
        public string ZSD_NUMBER { get; set; }
        [Description("竖向边框轻微线粗数量")]
        public string SSBKXC_NUMBER { get; set; }
        [Description("竖向边框氧化数量")]
        public string SXBKYH_NUMBER { get; set; }
        /// <summary>
        /// Each length/maximum pair is two separate columns, and nothing here relates one value to
        /// the other.
        /// </summary>
        [Description("X偏移长度")]
        public string X_PY_LENGTH { get; set; }
        [Description("X偏移最大值")]
        public string X_PY_MAX { get; set; }
        [Description("Y偏移长度")]
        public string Y_PY_LENGTH { get; set; }
        [Description("Y偏移最大值")]
        public string Y_PY_MAX { get; set; }
        [Description("倒角差长度")]
        public string DJC_LENGTH { get; set; }
        [Description("倒角差最大值")]
        public string DJC_MAX { get; set; }
        [Description("电池片大小长度")]
        public string WAFER_LENGTH { get; set; }
        [Description("电池片大小最大值")]
        public string WAFER_MAX { get; set; }
        [Description("细栅宽度长度")]
        public string XSKD_LENGTH { get; set; }
        [Description("细栅宽度最大值")]
        public string XSKD_MAX { get; set; }
        [Description("旋转偏移X长度")]
        public string XZPY_X_LENGTH { get; set; }
        [Description("旋转偏移X最大值")]
        public string XZPY_X_MAX { get; set; }
        [Description("旋转偏移Y长度")]
        public string XZPY_Y_LENGTH { get; set; }
        [Description("旋转偏移Y最大值")]
        public string XZPY_Y_MAX { get; set; }
        [Description("颜色检测H值")]
        public string COLOR_TEST_H { get; set; }
        [Description("颜色检测S值")]
        public string COLOR_TEST_S { get; set; }
        [Description("颜色检测V值")]
        public string COLOR_TEST_V { get; set; }
        [Description("颜色检测R值")]
        public string COLOR_TEST_R { get; set; }
        [Description("颜色检测G值")]
        public string COLOR_TEST_G { get; set; }
        [Description("颜色检测B值")]
        public string COLOR_TEST_B { get; set; }
        [Description("颜色检测RB值")]
        public string COLOR_TEST_RB { get; set; }
        [Description("机台号")]
        public string MACHINE_NUMBER { get; set; }
        [Description("降级类型")]
        public string JJ_TYPE { get; set; }
        [Description("质量等级")]
        public string ZL_LEVEL { get; set; }
        [Description("颜色等级")]
        public string COLOR_LEVEL { get; set; }
        [Description("颜色值")]
        public string COLOR_NUMBER { get; set; }
        /// <summary>
        /// Only the ID and 时间 columns take part in the parse position; these identifiers are
        /// carried as plain text.
        /// </summary>
        [Description("WaferID")]
        public string WAFERID { get; set; }
        [Description("舟号")]
        public string BOATID { get; set; }
        [Description("管号")]
        public string PIPEID { get; set; }
        [Description("X")]
        public string X_NUMBER { get; set; }
        [Description("Y")]
        public string Y_NUMBER { get; set; }
        [Description("舟次数")]
        public string BOAT_NUMBER { get; set; }
        [Description("管侧")]
        public string PIPE_SIDE { get; set; }
        /// <summary>
        /// Holds whatever path text the CSV carries; the device neither opens nor checks it.
        /// </summary>
        [Description("图片路径")]
        public string PICTURE_PATH { get; set; }
        [Description("质量A")]
        public string ZLA { get; set; }
    }
    /// <summary>
    /// Inherits every column; the device fills this set under the 背检 prefix from files under
    /// BeiFloderPath.
    /// </summary>
    [TagRegister("AOI正背检"), Description("背检")]
    public class FENDAREX_AOITEST_BEI : FENDAREX_AOITEST
    {

    }
}
