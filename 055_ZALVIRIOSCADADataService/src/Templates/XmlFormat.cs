/*
 * Builds XML message text from a template and decodes incoming XML back into tag values. Start
 * normalizes the template with CommonAnalysis.FormatXml and caches ParsedFormat and ValueIndex for
 * Parse. DeParse does not use those caches: on every call it re-scans Format for variable names,
 * locates the values in the incoming string, and passes each one to CommonAnalysis.DeAnalysis. The
 * variable and key-value symbols are fixed.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.DataService.Templates
{
    public class XmlFormat : BaseObject,IFormat, ITemplateRef
    {
        public string Format { get; set; }
        [JsonIgnore]
        public string ParsedFormat { get; set; }
        [JsonIgnore]
        public Dictionary<int, string> ValueIndex { get; set; } = new Dictionary<int, string>();
        [JsonIgnore]
        public Dictionary<int, string> DeParseDic { get; set; } = new Dictionary<int, string>();
        [JsonIgnore]
        public char MessageSplitSymbol { get; set; }

        /// <summary>
        /// Clears ValueIndex and fills it anew from the formatted template; no segment positions
        /// are recorded, unlike the other formats.
        /// </summary>
        public void Start()
        {
            ValueIndex.Clear();
            string tempf = CommonAnalysis.CommonAnalysis.FormatXml(Format);
            ParsedFormat = string.IsNullOrEmpty(tempf) ? tempf : CommonAnalysis.CommonAnalysis.ParseString(tempf.Replace("{", "{{").Replace("}", "}}"), ValueIndex, VariableSymbol);
        }

        public void Stop()
        {
            ValueIndex.Clear();
        }

        /// <summary>
        /// Expects [incoming string, ITag, dead band, TopicItem]. Variable names come from
        /// SubString(Format) and the extraction symbols from GetIndexAndChar, pairing the i-th name
        /// with the i-th symbol. The extracted strings are then paired with the names in the same
        /// order.
        /// </summary>
        public void DeParse(params object[] objects)
        {
            // Any exception during decoding, for example from a missing index, is caught and
            // discarded, so the call simply ends without updating anything further.
            try
            {
                if (objects.Length < 4)
                {
                    return;
                }
                var str = objects[0] as string;
                var tag = objects[1] as ITag;
                object deadBand = objects[2];
                DeParseDic = SubString(Format,VariableSymbol);

                if(DeParseDic == null || DeParseDic.Count == 0)
                {
                    return;
                }
                //解析str
                Dictionary<int, char> dic = new Dictionary<int, char>();
                List<string> resultStrs = new List<string>();
                CommonAnalysis.CommonAnalysis.GetIndexAndChar(Format, VariableSymbol, dic);
                var charArry = dic.Values.ToArray();
                //只会更新一个值，不添加其他值
                int i = 0;
                // The loop stops once the incoming string is null or empty; values collected
                // before that point are still decoded.
                foreach (var item in DeParseDic) 
                { 
                    CommonAnalysis.CommonAnalysis.GetStringValue(item.Key, charArry[i], str, resultStrs);
                    if (string.IsNullOrEmpty(str))
                    {
                        break;
                    }
                    i++;
                }
                if(resultStrs.Count == 0)
                {
                    return;
                }

                int index = 0;
                foreach (var item in DeParseDic)
                {
                    // The dead band is written into a static on CommonAnalysis before each decode,
                    // so all format instances share it.
                    CommonAnalysis.CommonAnalysis.ConsumerDeadBand = System.Convert.ToDouble(deadBand);
                    CommonAnalysis.CommonAnalysis.DeAnalysis(item.Value, resultStrs[index], tag, KeyValueSymbol, objects[3] as TopicItem);
                    index++;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string when objects is empty or objects[0] is not an ITag; otherwise
        /// objects[1] is read as the TopicItem.
        /// </summary>
        public string Parse(params object[] objects)
        {
            if (objects == null || objects.Length == 0)
            {
                return string.Empty;
            }
            var tag = objects[0] as ITag;
            if (tag == null)
            {
                return string.Empty;
            }
            return CommonAnalysis.CommonAnalysis.GetFormatString(ParsedFormat, ValueIndex, objects[0] as ITag, KeyValueSymbol, objects[1] as TopicItem);
        }
        /// <summary>
        /// 自定义符号
        /// </summary>
        private char _variableSymbol = '$';//固定为$，不要修改代码
        public char VariableSymbol
        {
            get => _variableSymbol;
            set => _variableSymbol = value;
        }
        /// <summary>
        /// 自定义符号
        /// </summary>
        private char _keyValueSymbol = '#';//固定为#，不要修改代码
        public char KeyValueSymbol
        {
            get => _keyValueSymbol;
            set => _keyValueSymbol = value;
        }

        public char GetVariableSymbol()
        {
            return '$';
        }

        public char GetKeyValueSymbol()
        {
            return '#';
        }

        /// <summary>
        /// Returns null for an empty string; otherwise maps a key of match position + 1 to each
        /// name found between two variable symbols. For "$A$,$B$" the matches are "A" at 1, "," at
        /// 3 and "B" at 5. The "," match is dropped, leaving keys 2 and 6.
        /// </summary>
        public Dictionary<int, string> SubString(string str, char variableSymbol)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            Dictionary<int, string> dic = new Dictionary<int, string>();
            // The lookarounds do not consume the symbols, so text lying between two variables is
            // matched as well; the filter below drops stretches containing ",", ":" or ";" and the
            // lone "#".
            string pattern = variableSymbol == '$' ? @"(?<=\$).*?(?=\$)" : $@"(?<={variableSymbol}).*?(?={variableSymbol})";
            MatchCollection matches = Regex.Matches(str, pattern);
            int index = 0;
            foreach (Match m in matches)
            {
                if (!m.Value.Contains(",") && !m.Value.Contains(":") && m.Value != "#" && !m.Value.Contains(";") && !dic.ContainsKey(index))
                {
                    dic.Add(m.Index + 1, m.Value);
                }
                index++;
            }
            return dic;
        }

        /// <summary>
        /// Appends to resultString the text from index up to the next symbol, or to the end when
        /// the symbol is '*'. For index 2, symbol '&lt;' and "a&gt;12&lt;b" it appends "12". An
        /// empty str appends nothing. The return value is always an empty string.
        /// </summary>
        public string GetStringValue(int index, char symbol, string str, List<string> resultString)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            if (symbol == '*')
            {
                var tempStr = str.Substring(index);
                resultString.Add(tempStr);
            }
            else
            {
                //解析后缀
                var t = str.Substring(index);
                var tagValueStr = "";
                int i = 0;
                foreach (var item in t)
                {
                    if (item == symbol)
                    {
                        break;
                    }
                    tagValueStr += item.ToString();
                    i++;

                }
                resultString.Add(tagValueStr);
            }

            return string.Empty;
        }

        public FormatType FormatType { get; set; } = FormatType.Xml;
    }
}
