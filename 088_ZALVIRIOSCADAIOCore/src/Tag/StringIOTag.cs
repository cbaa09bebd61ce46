/*
 * String tag that copies text between its tag and engineering forms, optionally through a script
 * expression, and converts between text and raw bytes with a named character encoding. Both
 * conversions copy unless ConvertType is TagValueConvertToLinkTag. Then Expression mode evaluates
 * that direction's expression, while in any other mode CalcTagValue copies and CalcEngineerValue
 * fails. Decode turns the bytes held in OriginalBytes into text, and Encode writes the current
 * Value's bytes to OriginalWriteBytes, so OriginalWriteBytes reflects Value only after Encode
 * runs.
 */
using System.Text;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// string类型IO测点
    /// 
    /// </summary>
    public class StringIOTag : IOTag<string>
    {
        public override string ClassType { get; set; } = "StringIOTag";

        /// <summary>
        /// Raw bytes as read; Decode reads them on each call and does not keep the result.
        /// </summary>
        public byte[] OriginalBytes { get; set; }

        public byte[] OriginalWriteBytes { get; set; }

        public override bool CalcTagValue(string engineerValue, out string tagValue)
        {
            // The current Value is returned when the expression fails.
            tagValue = Value;
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                tagValue = engineerValue;
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    tagValue = engineerValue;
                    break;
                case IoDataConverterMode.Expression:
                    {
                        string v;
                        if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                            v = engineerValue;
                        else if (!ExecuteExpression(EngineerToIOTagExpression, out v)) return false;
                        tagValue = v;
                    }
                    break;
                default:
                    tagValue = engineerValue;
                    break;
            }

            return true;
        }

        public override bool CalcEngineerValue(string tagValue, out string engineerValue)
        {
            Cast(EngineerValue, out engineerValue);

            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                engineerValue = tagValue;
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    engineerValue = tagValue;
                    break;
                case IoDataConverterMode.Expression:
                    {
                        string v;
                        if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                            v = tagValue;
                        else if (!ExecuteExpression(IOTagToEngineerExpression, out v)) return false;
                        engineerValue = v;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 设备编码后使用指定的字符编码方式对读取的原始数据解码输出
        /// </summary>
        /// <param name="stringFormat">编码方式，例：gb2312</param>
        /// <returns></returns>
        public string Decode(string stringFormat)
        {
            // Encoding.GetEncoding throws for a name it does not recognise, and GetString throws
            // when OriginalBytes is null.
            return Encoding.GetEncoding(stringFormat).GetString(OriginalBytes);
        }

        /// <summary>
        /// 使用指定的字符编码方式对测点值编码，结果存入OriginalWriteBytes
        /// </summary>
        /// <param name="stringFormat">编码方式，例：gb2312</param>
        /// <returns>测点值</returns>
        public string Encode(string stringFormat)
        {
            // Overwrites OriginalWriteBytes on each call; a null Value makes GetBytes throw.
            OriginalWriteBytes = Encoding.GetEncoding(stringFormat).GetBytes(Value);
            return Value;
        }
    }
}
