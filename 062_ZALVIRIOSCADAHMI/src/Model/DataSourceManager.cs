/*
 * Resolves names that contain a "$source$" placeholder into real project object names and back,
 * and turns matching project tags into TagData for clients. Register records each templated name
 * with its resolved form. SourceValueChanged re-resolves every registered name when the
 * placeholder's value changes and returns fresh data. GetData, IsMatch and GetInitDatas look
 * resolved names up in the project. The two dictionaries are kept as exact inverses of each other.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// 数据源管理
    /// </summary>
    public class DataSourceManager
    {
        /// <summary>
        /// Maps templated name to resolved name. For example, with SourceName "dev" and Value
        /// "Line1", "$dev$.Temp" maps to "Line1.Temp"; _realNameDic holds the reverse pair.
        /// </summary>
        private Dictionary<string, string> _sourceNameDic = new Dictionary<string, string>();
        private Dictionary<string, string> _realNameDic = new Dictionary<string, string>();
        private readonly IProject _project;

        public string SourceName { get; set; }
        public string Value { get; set; }

        public DataSourceManager(string sourceName, string value, IProject project)
        {
            SourceName = sourceName;
            Value = value;
            _project = project;
        }

        /// <summary>
        /// 注册数据集源
        /// </summary>
        public void Register(string fullName)
        {
            // Registering the same templated name again is ignored. Two different templated names
            // that resolve to the same real name make the second Add throw, since real names key
            // the reverse map.
            if (!_sourceNameDic.ContainsKey(fullName))
            {
                var realName = fullName.Replace("$" + SourceName + "$", Value);
                _sourceNameDic.Add(fullName, realName);
                _realNameDic.Add(realName, fullName);
            }
        }

        /// <summary>
        /// 数据源发现改变
        /// </summary>
        public bool SourceValueChanged(string value, out List<ISMDCData> dataList)
        {
            dataList = new List<ISMDCData>();
            // An unchanged value returns false with an empty list, so callers have nothing to
            // send.
            if (Equals(Value, value))
            {
                return false;
            }

            Value = value;

            _realNameDic.Clear();
            // A new dictionary is built because writing into _sourceNameDic while enumerating it
            // would invalidate the enumerator; it replaces the old map only after the loop.
            Dictionary<string, string> sourceNameDic = new Dictionary<string, string>();
            foreach (var item in _sourceNameDic)
            {
                var realName = item.Key.Replace("$" + SourceName + "$", Value);
                sourceNameDic.Add(item.Key, realName);
                _realNameDic.Add(realName, item.Key);

                var data = GetData(realName);
                if (data != null)
                    dataList.Add(data);
            }

            _sourceNameDic =  sourceNameDic;
            return true;
        }

        /// <summary>
        /// 对象是否匹配命名
        /// </summary>
        public bool IsMatch(string realName, out ISMDCData data)
        {
            data = GetData(realName);
            
            return data!=null;
        }

        public ISMDCData GetData(string realName)
        {
            // Only names registered here and present in the project as an ITag yield data. The Key
            // is the templated name, so clients keep seeing the placeholder form.
            if (_realNameDic.ContainsKey(realName) &&
                _project.Objects.TryGetValue(realName, out IBaseObject obj))
            {
                if (obj is ITag tag)
                {
                    return new TagData()
                    {
                        Key = _realNameDic[realName],
                        Value = tag.Value,
                        ValueType = tag.ValueType.FullName
                    };
                }
            }

            return null;
        }
        /// <summary>
        /// 获取首次访问时的数据
        /// </summary>
        public List<ISMDCData> GetInitDatas()
        {
            List<ISMDCData> dataList = new List<ISMDCData>();
            foreach (var item in _realNameDic.Keys)
            {
                var data = this.GetData(item);
                if (data != null)
                    dataList.Add(data);
            }

            return dataList;
        }

        /// <summary>
        /// 获取传入的名字是否是数据集名称，同时获取数据集名称
        /// </summary>
        public static bool IsSourceData(string name, out string sourceName)
        {
            sourceName = "";
            //匹配“$$”中间的内容
            Regex bracket = new Regex(@"(?i)(?<=\$)(.*)(?=\$)");
            // The lookarounds take the text between the first and the last "$": "$dev$.Temp" gives
            // "dev". A name without two "$" gives an empty string and false.
            sourceName = bracket.Match(name).Value;
            return !string.IsNullOrEmpty(sourceName);
        }
    }
}
