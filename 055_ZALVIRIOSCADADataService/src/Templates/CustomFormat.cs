/*
 * Builds outgoing text for a tag from a template with variable markers, and decodes incoming text
 * back into tag values, splitting both on a configurable separator. Start must run before Parse or
 * DeParse, because both read only what Start caches: ParsedFormat and ValueIndex for Parse, and
 * ReceiveValueIndex for DeParse. Each symbol property raises a change notification only when its
 * value actually changes.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    public class CustomFormat : BaseObject, IFormat, ITemplateRef
    {
        #region 自定义符号
        /// <summary>
        /// Start and DeParse both split on this separator, so changing it after Start leaves the
        /// cached segment positions out of step with the incoming text.
        /// </summary>
        private char _messageSplitSymbol = '/';
        public char MessageSplitSymbol
        {
            get => _messageSplitSymbol;
            set
            {
                if (value != _messageSplitSymbol)
                {
                    _messageSplitSymbol = value;
                    OnPropertyChanged(nameof(MessageSplitSymbol));
                }
            }
        }
        private char _keyValueSymbol = '#';
        public char KeyValueSymbol
        {
            get => _keyValueSymbol;
            set
            {
                if (value != _keyValueSymbol)
                {
                    _keyValueSymbol = value;
                    OnPropertyChanged(nameof(KeyValueSymbol));
                }
            }
        }
        private char _variableSymbol = '$';//固定为$，不要修改代码
        public char VariableSymbol
        {
            get => _variableSymbol;
            set
            {
                if (value != _variableSymbol)
                {
                    _variableSymbol = value;
                    OnPropertyChanged(nameof(VariableSymbol));
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes the value even when it is the enum default, so ResourceJsonConverter can pick the
        /// class from it instead of falling back to JsonFormat.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public FormatType FormatType { get; set; } = FormatType.Custom;

        public string Format { get; set; }

        #region 发布使用

        /// <summary>
        ///解析后的格式
        /// </summary>
        [JsonIgnore]
        public string ParsedFormat { get; set; }
        [JsonIgnore]
        public Dictionary<int, string> ValueIndex { get; set; } = new Dictionary<int, string>();

        public char GetVariableSymbol()
        {
            return VariableSymbol;
        }

        public char GetKeyValueSymbol()
        {
            return KeyValueSymbol;
        }

        public void Start()
        {
            ValueIndex.Clear();
            ReceiveValueIndex.Clear();
            // Braces are doubled before parsing. An empty Format gives an empty ParsedFormat and
            // no ValueIndex entries.
            ParsedFormat = string.IsNullOrEmpty(Format) ? string.Empty : CommonAnalysis.CommonAnalysis.ParseString(Format.Replace("{", "{{").Replace("}", "}}"), ValueIndex, VariableSymbol);
            if (string.IsNullOrEmpty(Format))
            {
                return;
            }
            //解决字符串中标签出现在倒数第四位之前第一位后最后一位之后，解决分隔符标签前一位和后一位有分隔符分隔时出错问题
            string[] splitStr = Format.Replace("{", "").Replace("}", "").Replace("\r\n", "").Replace("\t", "").Replace("\\", "").Replace("\n", "").Trim().Split(MessageSplitSymbol);
            // Only segments for which GetIndexTuple returns a pair are recorded, as (first item,
            // second item, segment position). A segment with no pair adds nothing, so
            // ReceiveValueIndex can hold fewer entries than there are segments.
            for (int i = splitStr.Length - 1; i >= 0; i--)
            {
                var value = CommonAnalysis.CommonAnalysis.GetIndexTuple(splitStr[i], VariableSymbol);
                if (value != null)
                {
                    //index,charSymbol，str
                    ReceiveValueIndex.Add(new System.Tuple<int, char, int>(value.Item1, value.Item2, i));
                }
            }
        }
        [JsonIgnore]
        public List<System.Tuple<int, char, int>> ReceiveValueIndex { get; set; } = new List<System.Tuple<int, char, int>>();

        /// <summary>
        /// Clears only ValueIndex. ReceiveValueIndex is kept until the next Start clears it.
        /// </summary>
        public void Stop()
        {
            ValueIndex.Clear();
        }

        /// <summary>
        /// Expects [incoming string, ITag, dead band, TopicItem]. Processing stops if there are
        /// fewer than four items, nothing was recorded, the string is null, or the segment count
        /// differs from ReceiveValueIndex.Count. For example, three recorded entries mean only text
        /// that splits into exactly three segments is decoded.
        /// </summary>
        public void DeParse(params object[] objects)
        {
            if (objects.Length < 4)
            {
                return;
            }
            var str = objects[0] as string;
            var tag = objects[1] as ITag;
            object deadBand = objects[2];
            if (ReceiveValueIndex.Count == 0)
            {
                return;
            }
            var splitStr = str?.Replace("{", "").Replace("}", "").Replace("\r\n", "").Replace("\t", "").Replace("\\", "").Replace("\n", "").Trim().Split(MessageSplitSymbol);
            if (splitStr == null)
            {
                return;
            }
            if (splitStr.Length != ReceiveValueIndex.Count)
            {
                return;
            }
            // For each position only the first matching entry is used, and the inner loop stops
            // after it. An empty extracted value or a position missing from ValueIndex skips that
            // segment.
            for (int i = splitStr.Length - 1; i >= 0; i--)
            {
                foreach (var item in ReceiveValueIndex)
                {
                    if (item.Item3 == i)
                    {
                        CommonAnalysis.CommonAnalysis.GetStringValue(item.Item1, item.Item2, splitStr[i], out var strValue);
                        if (string.IsNullOrEmpty(strValue) || !ValueIndex.ContainsKey(i))
                        {
                            break;
                        }
                        // The dead band goes into a static on CommonAnalysis right before each
                        // DeAnalysis call, so every format instance shares it.
                        CommonAnalysis.CommonAnalysis.ConsumerDeadBand = System.Convert.ToDouble(deadBand);
                        CommonAnalysis.CommonAnalysis.DeAnalysis(ValueIndex[i], strValue, tag, KeyValueSymbol, objects[3] as TopicItem);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Expects the tag at objects[0] and the TopicItem at objects[1]. A null or empty array
        /// returns an empty string.
        /// </summary>
        public string Parse(params object[] objects)
        {
            if (objects == null || objects.Length == 0)
            {
                return string.Empty;
            }
            return CommonAnalysis.CommonAnalysis.GetFormatString(ParsedFormat, ValueIndex, objects[0] as ITag, KeyValueSymbol, objects[1] as TopicItem);
        }
        #endregion
    }
}
