/*
 * Static helpers that build outgoing message text from templates and apply incoming values back to
 * project tags and objects. A template marks variables between two variable symbols. ParseString
 * swaps each one for a numbered placeholder and records its name. GetFormatString then fills the
 * placeholders from tag fields for SpecialList names, or from object properties read by
 * ReadProperty. There a key-value symbol separates object path, property and TopicItem property
 * names. DeAnalysis goes the other way, writing a received value into a tag field or, through
 * WriteProperty, into a project object. GetIndexAndChar, SubString and the GetStringValue
 * overloads find variables in received text and cut values out of it.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Xml;

namespace ZALVIRIO.SCADA.DataService.CommonAnalysis
{
        #region CommonAnalysis
        public static class CommonAnalysis
        {
                /// <summary>
                /// Threshold for incoming values of real tags: a parsed value is written only if it
                /// differs from the current one by at least this much. With 0.5 and a current 10.0,
                /// 10.3 is ignored and 10.6 is written; at 0 every parsable value is written.
                /// </summary>
                public static double ConsumerDeadBand { get; set; }

                /// <summary>
                /// Read once when the type is initialised. If no project is loaded at that moment,
                /// ReadProperty and WriteProperty find no objects for the life of the process.
                /// </summary>
                private static readonly IProject _project = ServerHostManager.GetServerHost().Project;

                /// <summary>
                /// Names that refer to the tag itself rather than to an object property. Lookups
                /// compare the trimmed, lower-cased name, so " Value " matches too.
                /// </summary>
                private static readonly List<string> SpecialList =
                    new List<string>
                    {
                "key",
                "value",
                "initvalue",
                "qualitystamp",
                "timestamp",
                "mstimestamp",
                "secondtimestamp"
                    };

                /// <summary>
                /// Entry point for an incoming value, where str is the name taken from the
                /// template. A special name goes to the tag itself, and only when the new text
                /// differs from the tag's current value text. Any other name is treated as an
                /// object path and property.
                /// </summary>
                internal static void DeAnalysis(string str, string newValue, ITag tag, char keyValueSplit, TopicItem item)
                {
                        if (string.IsNullOrEmpty(str)) return;
                        if (SpecialList.Contains(str.Trim().ToLower()))
                        {
                                if (newValue == tag.Value.ToString()) return;
                                DeSpecialAnalysis(str.Trim().ToLower(), newValue, tag);
                                return;
                        }
                        DeNormalAnalysis(str, newValue, keyValueSplit, item);
                }

                /// <summary>
                /// Only value, initvalue, qualitystamp and timestamp are written; key and the two
                /// numeric timestamps fall to default and are ignored. Convert throws on text it
                /// cannot turn into a ushort or a date, and that exception reaches the caller.
                /// </summary>
                private static void DeSpecialAnalysis(string str, string newValue, ITag tag)
                {
                        switch (str)
                        {
                                case "value":
                                        if (tag is IRealTag)
                                        {
                                                if (double.TryParse(newValue, out double val) && System.Math.Abs(val - Convert.ToDouble(tag.Value)) >= ConsumerDeadBand)
                                                {
                                                        tag.Value = newValue;
                                                }
                                        }
                                        else
                                        {
                                                tag.Value = newValue;
                                        }
                                        break;


                                case "initvalue":
                                        tag.InitValue = newValue;
                                        break;

                                case "qualitystamp":
                                        tag.QualityStamp = Convert.ToUInt16(newValue);
                                        break;

                                case "timestamp":
                                        tag.TimeStamp = Convert.ToDateTime(newValue);
                                        break;
                                default:
                                        break;
                        }
                }

                /// <summary>
                /// Returns the position of the first variable symbol and the character just after
                /// the second, or '*' when the second ends the string. Example with '$' and
                /// "$a$,$b$": the symbols are at 0 and 2, so the result is (0, ','). Fewer than two
                /// symbols gives null.
                /// </summary>
                public static Tuple<int, char> GetIndexTuple(string str, char variableSymbol)
                {
                        try
                        {
                                if (string.IsNullOrEmpty(str)) return null;
                                List<int> list = new List<int>();
                                int index = 0;
                                foreach (char i in str)
                                {
                                        if (i == variableSymbol)
                                        {
                                                // Only the first two symbols matter, so the scan
                                                // stops when it meets a third.
                                                if (list.Count == 2)
                                                        break;
                                                list.Add(index);
                                        }
                                        index++;
                                }

                                if (list.Count == 0) return null;
                                char nextchar = list[1] + 1 >= str.Length ? '*' : str[list[1] + 1];
                                return new Tuple<int, char>(list[0], nextchar);
                        }
                        catch
                        {
                                return null;
                        }
                }

                /// <summary>
                /// value is split on keyValueSplit, and two parts are object path and property.
                /// With more parts, the last one is the property. The rest are joined, with even
                /// parts kept as literal text and odd parts replaced by TopicItem property values.
                /// Example with ':': "Dev:Name:.Temp:Value" and an item whose Name is P1 writes
                /// property Value of object DevP1.Temp.
                /// </summary>
                private static void DeNormalAnalysis(string value, string newValue, char keyValueSplit, TopicItem item)
                {
                        try
                        {
                                if (!string.IsNullOrEmpty(value))
                                {
                                        var strs = value.Split(keyValueSplit);
                                        //如果有两个，这次分析结束。如果有多个，则
                                        if (strs.Length <= 2)
                                        {
                                                WriteProperty(strs[0], strs[1], newValue);
                                        }
                                        else
                                        {
                                                string objStr = "";
                                                for (int i = 0; i < strs.Length - 1; i++)
                                                {
                                                        if (i % 2 == 0)
                                                        {
                                                                objStr += strs[i];
                                                        }
                                                        else
                                                        {
                                                                objStr += item.GetPropertyValue(strs[i]) ?? "";
                                                        }
                                                }

                                                WriteProperty(objStr, strs.Last(), newValue);
                                        }

                                }
                        }
                        catch (Exception ex)
                        {
                                throw ex;
                        }
                }

                /// <summary>
                /// Looks up path among the project's objects and walks propertyName one
                /// dot-separated segment at a time. Returns a ValueItem named path.propertyName
                /// whose value is the text of the final result, with booleans lower-cased. Empty
                /// inputs, an unknown path or any exception give an empty value instead.
                /// </summary>
                public static ValueItem ReadProperty(string path, string propertyName)
                {
                        try
                        {

                                if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(propertyName))
                                {
                                        return new ValueItem(String.Empty, string.Empty);
                                }

                                if (_project == null || !_project.Objects.ContainsKey(path))
                                {
                                        return new ValueItem(path, string.Empty);
                                }

                                object obj = _project.Objects[path];
                                string[] strs = propertyName.Split('.');
                                for (int i = 0; i < strs.Length; i++)
                                {
                                        string pName = strs[i];
                                        if (obj == null)
                                                break;
                                        // A segment that follows one with brackets is applied to
                                        // every element when the current value is a collection,
                                        // giving a list. Example: "Items[*].Value" first yields
                                        // the whole Items collection, then the Value of each
                                        // element.
                                        if (i > 0 && strs[i - 1].Contains("["))
                                        {
                                                if (obj is ICollection list)
                                                {
                                                        var tempList = new List<object>();
                                                        foreach (var item in list)
                                                        {
                                                                tempList.Add(GetPropertyValue(item, pName));
                                                        }
                                                        obj = tempList;
                                                        continue;
                                                }
                                        }

                                        obj = GetPropertyValue(obj, pName);
                                }

                                // A chain that ends in null makes GetType throw here, and the
                                // catch turns that into an empty value.
                                return new ValueItem(path + '.' + propertyName, obj.GetType() == typeof(bool) ? obj.ToString().ToLower() : obj.ToString(), 32, DateTime.Now);
                        }
                        catch (Exception)
                        {
                                return new ValueItem(path, string.Empty);
                        }
                }

                /// <summary>
                /// Writes only to objects that are tags. The write is skipped when newValue equals
                /// the tag's current value text, and every failure is swallowed.
                /// </summary>
                private static void WriteProperty(string path, string propertyName, string newValue)
                {
                        try
                        {
                                if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(propertyName)) return;

                                if (_project == null || !_project.Objects.ContainsKey(path))
                                {
                                        return;
                                }
                                ITag obj = _project.Objects[path] as ITag;
                                if (obj == null) return;
                                if (newValue == obj.Value.ToString()) return;
                                SetPropertyValue(obj, propertyName, newValue);
                        }
                        catch (Exception)
                        {
                        }
                }

                /// <summary>
                /// propertyName may carry an index in brackets: "Items[2]" splits into Items, 2 and
                /// an empty part. The base name is read through IBaseObject when the object
                /// implements it, otherwise by reflection, first as a property and then as a field.
                /// </summary>
                private static object GetPropertyValue(object obj, string propertyName)
                {
                        if (obj == null || string.IsNullOrEmpty(propertyName)) return null;
                        string[] propertyNames = propertyName.Split(new char[] { '[', ']' });
                        object value;
                        if (obj != null && obj is IBaseObject iobj)
                        {
                                value = iobj.GetPropertyValue(propertyNames[0]);
                        }
                        else
                        {
                                var pInfo = obj.GetType().GetPropertyInfo(propertyNames[0]);
                                if (pInfo == null)
                                {
                                        var field = obj.GetType().GetFieldInfo(propertyNames[0]);
                                        if (field != null)
                                        {
                                                return field?.GetValue(obj);
                                        }
                                        else
                                        {
                                                // A missing member gives a ValueItem whose value
                                                // text names the member rather than null, so callers
                                                // receive that object as the result.
                                                return new ValueItem(string.Empty, propertyName + " is not exist");
                                        }
                                }
                                value = pInfo.GetValue(obj, null);
                        }

                        // [*] returns the whole collection. An integer index picks from a list
                        // directly, and from a dictionary or other collection by position in its
                        // enumeration order. A non-integer index leaves the value unchanged, and
                        // an index out of range returns null through the catch.
                        if (value == null || (propertyNames.Length > 1 && propertyNames[1] == "*")) return value;
                        if (propertyNames.Length > 1 && value is ICollection)
                        {
                                try
                                {
                                        if (int.TryParse(propertyNames[1], out int index))
                                        {
                                                if (value is IList list)
                                                {
                                                        value = list[index];
                                                }
                                                else if (value is IDictionary dic)
                                                {
                                                        object[] arr = new object[dic.Values.Count];
                                                        dic.Values.CopyTo(arr, 0);
                                                        value = arr[index];
                                                }
                                                else if (value is ICollection collection)
                                                {
                                                        object[] arr = new object[collection.Count];
                                                        collection.CopyTo(arr, 0);
                                                        value = arr[index];
                                                }
                                        }
                                }
                                catch
                                {
                                        return null;
                                }
                        }
                        return value;
                }

                /// <summary>
                /// For IBaseObject the bracketed index is dropped and the raw string is passed on.
                /// For other objects, a field found under the full name is set with the string as
                /// it is, so FieldInfo.SetValue throws for a field that cannot hold a string;
                /// WriteProperty swallows that.
                /// </summary>
                private static void SetPropertyValue(object obj, string propertyName, string newValue)
                {
                        if (obj == null || string.IsNullOrEmpty(propertyName)) return;
                        string[] propertyNames = propertyName.Split(new char[] { '[', ']' });
                        var pInfo = obj.GetType().GetPropertyInfo(propertyName);
                        if (obj is IBaseObject iobj)
                        {
                                iobj.SetPropertyValue(propertyNames[0], newValue);
                                return;
                        }
                        if (pInfo == null)
                        {
                                var field = obj.GetType().GetFieldInfo(propertyName);
                                if (field != null)
                                {
                                        field.SetValue(obj, newValue);
                                }
                        }

                }

                /// <summary>
                /// After the list is cleared, DeAnalysis and GetFormatString treat no name as a tag
                /// field, and nothing here refills it.
                /// </summary>
                public static void Disposable()
                {
                        SpecialList.Clear();
                }

                /// <summary>
                /// Returns each name found between two variable symbols, mapped to its start
                /// position. The symbols are not consumed, so the text between two variables
                /// matches as well. Pieces that contain ',', ':' or ';', or equal '#', are dropped,
                /// and a repeated name keeps its first position. Example with '$' and "$a$,$b$": a
                /// at 1 and b at 5, with the ',' between them dropped.
                /// </summary>
                public static Dictionary<string, int> SubString(string str, char variableSymbol)
                {
                        Dictionary<string, int> dicStr = new Dictionary<string, int>();
                        if (string.IsNullOrEmpty(str))
                                return dicStr;
                        // Only '$' is escaped; any other symbol goes into the pattern as it is, so
                        // it must be a character with no regex meaning.
                        string pattern = variableSymbol == '$' ? "(?<=\\$).*?(?=\\$)" : $"(?<={variableSymbol}).*?(?={variableSymbol})";
                        MatchCollection mc = Regex.Matches(str, pattern);
                        foreach (Match ma in mc)
                        {
                                if (!ma.Value.Contains(",")
                                    && !ma.Value.Contains(":")
                                    && ma.Value != "#"
                                    && !ma.Value.Contains(";")
                                    && !dicStr.ContainsKey(ma.Value))
                                        dicStr.Add(ma.Value, ma.Index);
                        }
                        return dicStr;
                }

                public static List<string> GetTagValue(ITag tag, List<string> list)
                {
                        if (tag != null)
                        {
                                int len = list.Count;
                        }

                        return null;
                }

                /// <summary>
                /// Renders one tag field as text for a special name, or returns null for any other
                /// name. Boolean values are lower-cased to true or false.
                /// </summary>
                public static string SpecialAnalysis(string str, ITag tag)
                {
                        if (tag == null) return string.Empty;
                        switch (str)
                        {
                                case "key":
                                        return tag.FullName;
                                case "value":
                                        return tag.ValueType == typeof(bool) ? tag.Value.ToString().ToLower() : tag.Value.ToString();
                                case "initvalue":
                                        return tag.InitValue.ToString();
                                case "qualitystamp":
                                        return tag.QualityStamp.ToString();
                                case "timestamp":
                                        return tag.TimeStamp.ToString(CultureInfo.InvariantCulture);
                                case "mstimestamp":
                                        {
                                                var time = tag.TimeStamp;
                                                time = time.ToUniversalTime();
                                                // Subtracting the fixed tick offset and dividing by
                                                // 10000 ticks per millisecond gives milliseconds;
                                                // the next case divides by 10^7 for seconds.
                                                // ToUniversalTime treats a timestamp of unspecified
                                                // kind as local time.
                                                return ((time.Ticks - 621355968000000000L) / 10000).ToString();
                                        }
                                case "secondtimestamp":
                                        {
                                                var time = tag.TimeStamp;
                                                time = time.ToUniversalTime();
                                                return ((time.Ticks - 621355968000000000L) / 10000000).ToString();
                                        }
                                default:
                                        return null;
                        }
                }

                /// <summary>
                /// Removes every double-quote character, not only the outer ones; for example the
                /// text "a"b becomes ab.
                /// </summary>
                public static string TrimString(string str)
                {
                        if (str.Contains("\""))
                        {
                                var strs = str.Split('"');
                                str = string.Join("", strs);
                        }
                        return str;
                }

                /// <summary>
                /// Records each variable-symbol pair as start position mapped to the following
                /// character, then recurses on the rest. Positions found in later calls are shifted
                /// so that they are relative to the original string. dic must be supplied by the caller,
                /// because one created here is lost.
                /// </summary>
                public static void GetIndexAndChar(
                    string str,
                    char variableSymbol,
                    Dictionary<int, char> dic)
                {
                        GetIndexAndChar(str, variableSymbol, dic, 0);
                }

                /// <summary>
                /// str is the rest of the original string from offset on; its positions are shifted
                /// by offset as they are added, so every level adds to the one dic.
                /// </summary>
                private static void GetIndexAndChar(
                    string str,
                    char variableSymbol,
                    Dictionary<int, char> dic,
                    int offset)
                {
                        if (string.IsNullOrEmpty(str)) return;
                        if (dic == null)
                        {
                                dic = new Dictionary<int, char>();
                        }

                        List<int> list = new List<int>();
                        int index = 0;
                        foreach (char i in str)
                        {
                                if (i == variableSymbol)
                                {
                                        if (list.Count == 2)
                                                break;
                                        list.Add(index);
                                }
                                index++;
                        }

                        if (list.Count < 2) return;

                        dic.Add(offset + list[0], list[1] + 1 >= str.Length ? '*' : str[list[1] + 1]);
                        // index now holds the position of the third symbol, or the length when
                        // there is none, so the next level starts at that symbol. Example with '$'
                        // and "$a$,$b$": the first level adds 0→',' and recurses on "$b$" at
                        // offset 4, which adds 4→'*'. The empty rest ends the recursion.
                        GetIndexAndChar(str.Substring(index), variableSymbol, dic, offset + index);
                }

                /// <summary>
                /// Cuts the text from index up to the next symbol into resultString and returns
                /// what follows that symbol, so repeated calls walk through a message. '*' takes
                /// the whole rest and returns empty. Example: "12,34" from 0 with ',' adds 12 and
                /// returns 34. With no symbol left, the whole rest is added and empty is returned.
                /// An index past the end throws from Substring.
                /// </summary>
                public static string GetStringValue(int index, char symbol, string str, List<string> resultString)
                {
                        if (string.IsNullOrEmpty(str)) return string.Empty;

                        if (symbol == '*')
                        {
                                string s1 = str.Substring(index);
                                resultString.Add(s1);
                        }
                        else
                        {
                                string strTemp = str.Substring(index);
                                string strValue = "";
                                int j = 0;
                                foreach (char ch in strTemp)
                                {
                                        if (ch == symbol)
                                                break;

                                        strValue += ch;
                                        j++;
                                }

                                resultString.Add(strValue);
                                if (j + 1 >= strTemp.Length)
                                        return string.Empty;
                                return strTemp.Substring(j + 1);
                        }

                        return string.Empty;
                }

                /// <summary>
                /// Works in two modes. Without valueIndex, the template is split on keyValueSymbol
                /// and odd parts are replaced by TopicItem property values: with ':',
                /// "dev/:Name:/data" and Name P1 give dev/P1/data. With valueIndex, as ParseString
                /// fills it, each recorded name is turned into a value, and the values fill {0},
                /// {1} and so on in the dictionary's enumeration order.
                /// </summary>
                public static string GetFormatString(string templateFormatString, Dictionary<int, string> valueIndex, ITag tag, char keyValueSymbol, TopicItem item)
                {
                        if (string.IsNullOrEmpty(templateFormatString)) return string.Empty;
                        if (valueIndex == null || valueIndex.Count == 0)
                        {
                                var strs = templateFormatString.Split(keyValueSymbol);
                                if (strs.Length <= 1)
                                {
                                        return templateFormatString;
                                }

                                string newStr = "";
                                for (int i = 0; i < strs.Length; i++)
                                {
                                        if (i % 2 == 0)
                                        {
                                                newStr += strs[i];
                                        }
                                        else
                                        {
                                                newStr += item.GetPropertyValue(strs[i]) ?? "";
                                        }
                                }

                                return newStr;
                        }
                        else
                        {
                                List<string> resultList = new List<string>();
                                foreach (var item1 in valueIndex)
                                {
                                        // A special name reads the tag; a name with at most one
                                        // key-value symbol reads an object property through
                                        // GetValueItem.
                                        if (SpecialList.Contains(item1.Value.Trim().ToLower()))
                                        {
                                                var specialValue = SpecialAnalysis(item1.Value.Trim().ToLower(), tag);
                                                resultList.Add(specialValue);
                                        }
                                        else
                                        {
                                                var strs = item1.Value.Split(keyValueSymbol);
                                                if (strs.Length <= 2)
                                                {
                                                        resultList.Add(GetValueItem(item1.Value, keyValueSymbol));
                                                }
                                                else
                                                {
                                                        // With more parts, even parts stay literal and odd
                                                        // parts become TopicItem property values. An even
                                                        // count means the last part is a property to read:
                                                        // "Dev:Name:.Temp:Value" reads Value of DevP1.Temp.
                                                        // An odd count uses the joined text itself:
                                                        // "pre:Name:post" gives preP1post.
                                                        string objStr = "";
                                                        bool isEvenSplit = strs.Length % 2 == 0;
                                                        int length = isEvenSplit ? strs.Length - 1 : strs.Length;//偶数格式中的*不参与拼接/
                                                        for (int i = 0; i < length; i++)
                                                        {
                                                                if (i % 2 == 0)
                                                                {
                                                                        objStr += strs[i];
                                                                }
                                                                else
                                                                {
                                                                        objStr += item.GetPropertyValue(strs[i]) ?? "";
                                                                }
                                                        }

                                                        if (isEvenSplit)
                                                        {
                                                                objStr += keyValueSymbol + strs.Last();
                                                                resultList.Add(GetValueItem(objStr, keyValueSymbol));
                                                        }
                                                        else
                                                                resultList.Add(objStr);
                                                }
                                        }
                                }

                                // string.Format throws if the template holds more placeholders
                                // than there are collected values.
                                return string.Format(templateFormatString, resultList.ToArray());
                        }
                }

                /// <summary>
                /// value is path, symbol, property, and text after a second symbol is ignored. A
                /// missing property gives an empty result, because ReadProperty then returns an
                /// empty value.
                /// </summary>
                private static string GetValueItem(string value, char symbol)
                {
                        string[] strs = value.Split(symbol);
                        var re = ReadProperty(strs[0], strs.Length > 1 ? strs[1] : string.Empty);
                        if (re.Value != null)
                        {
                                return re.Value.ToString();
                        }

                        return "";
                }

                /// <summary>
                /// Replaces each name between variable symbols with a numbered placeholder and
                /// records the name under that number. Example with '$': "$a$,$b$" becomes
                /// "{0},{1}", with 0→a and 1→b. Text without the symbol is returned unchanged and
                /// dic is left untouched.
                /// </summary>
                public static string ParseString(string message, Dictionary<int, string> dic, char variableSymbol)
                {
                        string tempStr = "";
                        var arr = message.Split(variableSymbol);
                        if (arr.Length == 1) return message;

                        for (int i = 0; i < arr.Length; i++)
                        {
                                if (i % 2 == 0)
                                {
                                        tempStr += arr[i];
                                }
                                else
                                {
                                        // Odd parts are the names, so i/2 numbers them 0, 1, 2 for
                                        // i equal to 1, 3, 5. dic.Add throws if those numbers are
                                        // already present, so dic must start empty.
                                        int index = i / 2;
                                        tempStr += "{" + $"{index}" + "}";

                                        dic.Add(index, arr[i]);
                                }
                        }

                        return tempStr;
                }

                /// <summary>
                /// Xml格式
                /// </summary>
                /// <param name="str"></param>
                /// <returns></returns>
                public static string FormatXml(string str)
                {
                        try
                        {
                                if (string.IsNullOrEmpty(str)) return string.Empty;
                                XmlDocument xmldoc = new XmlDocument();
                                xmldoc.LoadXml(str);
                                StringBuilder sb = new StringBuilder();
                                XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb))
                                {
                                        Formatting = System.Xml.Formatting.Indented
                                };
                                xmldoc.WriteTo(writer);
                                return sb.ToString();
                        }
                        catch
                        {
                                return string.Empty;
                        }
                }

                /// <summary>
                /// Returns the input unchanged, not reindented, when it parses as a JSON object.
                /// Arrays, other JSON values and invalid text give an empty string, while null or
                /// empty input comes back as it is.
                /// </summary>
                public static string FormatJson(string str)
                {
                        try
                        {
                                if (string.IsNullOrEmpty(str)) return str;
                                Newtonsoft.Json.Linq.JObject.Parse(str);
                                object json = Newtonsoft.Json.JsonConvert.DeserializeObject(str);
                                if (json != null)
                                        return str;
                                else
                                        return string.Empty;
                        }
                        catch
                        {
                                return string.Empty;
                        }
                }

                /// <summary>
                /// Works like the list overload, but gives a value only if the symbol is found
                /// after index; otherwise, or when index is past the end, resultString stays empty.
                /// '*' takes the whole rest. Example: "12,34" from 3 gives empty with ',' and 34
                /// with '*'.
                /// </summary>
                public static void GetStringValue(int index, char symbol, string str, out string resultString)
                {
                        resultString = string.Empty;
                        if (string.IsNullOrEmpty(str) || index > str.Length) return;

                        if (symbol == '*')
                        {
                                resultString = str.Substring(index);
                        }
                        else
                        {
                                string strTemp = str.Substring(index);
                                string strValue = "";
                                int j = 0;
                                bool flag = false;
                                foreach (char ch in strTemp)
                                {
                                        if (ch == symbol)
                                        {
                                                flag = true;
                                                break;
                                        }

                                        strValue += ch;
                                        j++;
                                }
                                resultString = flag ? strValue : string.Empty;
                        }
                }
        }
        #endregion
}
