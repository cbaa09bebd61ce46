/*
 * Two property bags describe the tag sets for front-film (正膜) and back-film (背膜) AOI inspection
 * records; ZHENGBEIMODevice registers both through IoTags.Add<T> in CreateDefaultAddresses. The
 * device reads and writes tags with keys built from "正膜" or "背膜", an underscore and a CSV header
 * text, plus bookkeeping keys ending in 当前文件, 当前行, Message and 时间. Those are the same words used
 * in the class and property Description attributes here. The classes hold no logic, and every
 * field except CREATETIME is a string, so values keep the exact text found in the CSV cell. Both
 * classes carry the same TagRegister group name.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.GARRILIO.IO.Model
{
    /// <summary>
    /// AOI正膜
    /// </summary>
    [Description("正膜")]
    [TagRegister("AOI正背膜")]
    public class FENDAREX_ZMAOI
    {

        #region
        /// <summary>
        /// The device writes the full path of the CSV file here before any row is parsed, so the
        /// tag names the file even when reading it later throws.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }

        /// <summary>
        /// Declared as string, but the device writes the int i + 1 after each row and reads it back
        /// with Convert.ToInt32 as the resume row; e.g. a 10-line file whose rows 1 to 9 are read
        /// leaves it at 10.
        /// </summary>
        [Description("当前行")]
        public string CurRow { get; set; }

        /// <summary>
        /// The device clears this to an empty string when a file starts and sets "OK" only after
        /// the whole file is done, so an empty value after a pass means that file's processing
        /// threw.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }
        /// <summary>
        /// The device reads this tag back with Convert.ToDateTime to stamp the saved resume
        /// position, so the 时间 column must hold convertible date text; that stamp also decides when
        /// the record is pruned after 500 days.
        /// </summary>
        [Description("时间")]
        public DateTime CREATETIME { get; set; }


        [Description("ID")]
        public string ID { get; set; }


        [Description("质量")]
        public string LEVEL { get; set; }


        [Description("颜色")]
        public string COLOR { get; set; }


        [Description("降级")]
        public string DEMOTION { get; set; }


        [Description("X坐标")]
        public string X_LOCATION { get; set; }


        [Description("Y坐标")]
        public string Y_LOCATION { get; set; }


        /// <summary>
        /// Defect counters are text like the other fields, so a count arrives exactly as written in
        /// the CSV and any arithmetic needs its own conversion.
        /// </summary>
        [Description("暗型手指印数量")]
        public string NUMBER_AXSZY { get; set; }


        [Description("白斑白点数量")]
        public string NUMBER_BAIBANDIAN { get; set; }


        [Description("边角色差数量")]
        public string NUMBER_BJSCHA { get; set; }


        [Description("大饼片数量")]
        public string NUMBER_DABING { get; set; }


        [Description("叠片数量")]
        public string NUMBER_DIEPIAN { get; set; }


        [Description("反补数量")]
        public string NUMBER_FANBU { get; set; }


        [Description("过刻数量")]
        public string NUMBER_GUOKE { get; set; }


        [Description("花篮印数量")]
        public string NUMBER_HUALANYIN { get; set; }


        [Description("浆料污染数量")]
        public string NUMBER_JLWRAN { get; set; }


        [Description("亮斑数量")]
        public string NUMBER_LIANGBAN { get; set; }


        [Description("栾晶片划痕数量")]
        public string NUMBER_LUANJING { get; set; }


        [Description("密集线状脏污数量")]
        public string NUMBER_MJXZZW { get; set; }


        [Description("色斑数量")]
        public string NUMBER_SEBAN { get; set; }


        [Description("手指印数量")]
        public string NUMBER_SHOUZHIYIN { get; set; }


        [Description("水印数量")]
        public string NUMBER_WATERFER { get; set; }


        [Description("吸盘印数量")]
        public string NUMBER_XIPAN { get; set; }


        [Description("异系色差数量")]
        public string NUMBER_YIXISECHA { get; set; }


        [Description("油斑数量")]
        public string NUMBER_YOUBAN { get; set; }


        [Description("脏污数量")]
        public string NUMBER_ZANGWU { get; set; }


        [Description("崩边数量")]
        public string NUMBER_BENGBIAN { get; set; }


        [Description("倒角小崩边数量")]
        public string NUMBER_DJXBIAN { get; set; }


        [Description("破损片数量")]
        public string NUMBER_POCUN { get; set; }


        [Description("缺角数量")]
        public string NUMBER_QUEJIAO { get; set; }


        [Description("上下绕镀数量")]
        public string NUMBER_SXRDU { get; set; }


        [Description("左右绕镀数量")]
        public string NUMBER_ZYRDU { get; set; }

        /// <summary>
        /// Fields appear in CSV-header order only by convention; tag lookup goes by the header
        /// text, not by property position.
        /// </summary>
        [Description("大缺角数量")]
        public string NUMBER_DAQUEJIAO { get; set; }


        [Description("掉片数量")]
        public string NUMBER_DIAOPIAN { get; set; }


        [Description("反补底纹类3数量")]
        public string NUMBER_FANBU3 { get; set; }


        [Description("黄金片数量")]
        public string NUMBER_GOLD { get; set; }


        [Description("较大彩虹片数量")]
        public string NUMBER_BIGCAIHONG { get; set; }


        [Description("未镀片数量")]
        public string NUMBER_WEIDU { get; set; }


        [Description("倒角崩边数量")]
        public string NUMBER_DJBIAN { get; set; }


        [Description("激光线发亮数量")]
        public string NUMBER_JIGUANG { get; set; }


        [Description("四边崩边数量")]
        public string NUMBER_FOURBENG { get; set; }


        [Description("小白点数量")]
        public string NUMBER_XBDIAN { get; set; }


        /// <summary>
        /// The H, S, V and R, G, B colour readings are separate text tags; the back-film type also
        /// has an RB reading that this type lacks.
        /// </summary>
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
        /// Wafer, boat and tube identifiers are stored as given; nothing here checks or links them.
        /// </summary>
        [Description("WaferID")]
        public string WAFERID { get; set; }


        [Description("舟号")]
        public string BOATID { get; set; }


        [Description("管号")]
        public string PIPEID { get; set; }

        /// <summary>
        /// Described only as "X", separate from X_LOCATION whose description is X坐标, so the two
        /// fields must not be merged.
        /// </summary>
        [Description("X")]
        public string X_NUMBER { get; set; }


        [Description("Y")]
        public string Y_NUMBER { get; set; }


        [Description("舟次数")]
        public string BOAT_NUMBER { get; set; }


        [Description("管侧")]
        public string PIPE_SIDE { get; set; }


        /// <summary>
        /// Only the path text is kept; the device never opens or checks the picture.
        /// </summary>
        [Description("图片路径")]
        public string PICTURE_SITE { get; set; }
        #endregion
    }
    /// <summary>
    /// Aoi背膜
    /// </summary>
    [Description("背膜")]
    [TagRegister("AOI正背膜")]
    public class FENDAREX_BMAOI
    {
        #region
        /// <summary>
        /// Same bookkeeping fields as the front-film type; the device uses the same key suffixes
        /// with the 背膜 prefix.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }

        [Description("当前行")]
        public string CurRow { get; set; }

        /// <summary>
        /// Left empty when the back-film pass throws partway through a file, because "OK" is
        /// written only at the end of a file.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }
        /// <summary>
        /// Converted back to a date for the resume record, exactly as on the front-film side.
        /// </summary>
        [Description("时间")]
        public DateTime CREATETIME { get; set; }

        [Description("ID")]
        public string ID { get; set; }

        [Description("质量")]
        public string LEVEL { get; set; }

        [Description("颜色")]
        public string COLOR { get; set; }

        [Description("降级")]
        public string DEMOTION { get; set; }

        [Description("X坐标")]
        public string X_LOCATION { get; set; }

        [Description("Y坐标")]
        public string Y_LOCATION { get; set; }

        /// <summary>
        /// The back-film defect set differs from the front film; only 黄金片, 未镀片, 大饼片, 色斑, 水印, 脏污, 缺角
        /// and 小白点 occur in both.
        /// </summary>
        [Description("彩虹片数量")]
        public string NUMBER_CAIHONG { get; set; }
        [Description("大饼片3数量")]
        public string NUMBER_DABING3 { get; set; }
        [Description("放反数量")]
        public string NUMBER_FANGFAN { get; set; }
        [Description("黄金片数量")]
        public string NUMBER_GOLD { get; set; }
        [Description("未镀片数量")]
        public string NUMBER_WEIDU { get; set; }
        [Description("正镀反片数量")]
        public string NUMBER_ZDFP { get; set; }
        [Description("彩虹片底纹类1数量")]
        public string NUMBER_CAIHONG1 { get; set; }
        [Description("大饼片数量")]
        public string NUMBER_DABING { get; set; }
        [Description("鹅蛋片数量")]
        public string NUMBER_EDAN { get; set; }
        [Description("较明显但较小的白点区域数量")]
        public string NUMBER_XBAIDIAN { get; set; }
        [Description("篮齿印数量")]
        public string NUMBER_LCY { get; set; }
        [Description("绕镀发黄数量")]
        public string NUMBER_YELLOW { get; set; }
        [Description("色斑数量")]
        public string NUMBER_SEBAN { get; set; }
        [Description("色差数量")]
        public string NUMBER_SECHA { get; set; }
        [Description("水印数量")]
        public string NUMBER_WATERFER { get; set; }
        [Description("未镀片底纹类1数量")]
        public string NUMBER_WEIDU1 { get; set; }
        [Description("脏污数量")]
        public string NUMBER_ZANGWU { get; set; }
        [Description("卡点烧焦数量")]
        public string NUMBER_KDSJ { get; set; }
        [Description("膜厚数量")]
        public string NUMBER_MH { get; set; }
        [Description("缺角数量")]
        public string NUMBER_QUEJIAO { get; set; }
        [Description("脱晶数量")]
        public string NUMBER_TUOJING { get; set; }
        /// <summary>
        /// 小白点数量 is named NUMBER_XIAOBAID here but NUMBER_XBDIAN in the front-film type, so code
        /// keyed by property name must treat the two types separately.
        /// </summary>
        [Description("小白点数量")]
        public string NUMBER_XIAOBAID { get; set; }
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
        /// <summary>
        /// Exists only for back film; a front-film CSV with this column finds no matching
        /// front-film field.
        /// </summary>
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
        [Description("WaferID")]
        public string WAFERID { get; set; }
        [Description("舟号")]
        public string BOATID { get; set; }
        [Description("管号")]
        public string PIPEID { get; set; }

        /// <summary>
        /// X_NUMBER and Y_NUMBER are described only as "X" and "Y", separate from the X坐标 and Y坐标
        /// location fields.
        /// </summary>
        [Description("X")]
        public string X_NUMBER { get; set; }
        [Description("Y")]
        public string Y_NUMBER { get; set; }
        [Description("舟次数")]
        public string BOAT_NUMBER { get; set; }
        [Description("管侧")]
        public string PIPE_SIDE { get; set; }
        /// <summary>
        /// Path text only, as on the front-film side.
        /// </summary>
        [Description("图片路径")]
        public string PICTURE_SITE { get; set; } 
        #endregion

    }
}
