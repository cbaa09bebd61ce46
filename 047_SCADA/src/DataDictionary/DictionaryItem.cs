using SCADA.Attr;
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace SCADA.DataDictionary
{
    /// <summary>
    /// 存储字典
    /// </summary>
    public class DictionaryItem
    {
        private string _id;
        /// <summary>
        /// ID
        /// </summary>
        [JsonIgnore]
        public string ID
        {
            get
            {
                // The ID is created lazily and then kept for this instance. It is not serialized,
                // so a deserialized item gets a new one.
                return _id ?? (_id = Guid.NewGuid().ToString());
            }
        }
        /// <summary>
        /// 字典名称
        /// </summary>
        [DisplayName("字典名称")]
        public string DictionaryName { get; set; }

        /// <summary>
        /// 字典类型
        /// </summary>
        [DisplayName("字典类型")]
        public DictionaryType DictionaryType { get; set; }

        /// <summary>
        /// 字典Key
        /// </summary>
        [DisplayName("字典Key")]
        public double? Key { get; set; }

        /// <summary>
        /// 范围起点
        /// </summary>
        [DisplayName("范围起点")]
        public double? MinValue { get; set; }

        /// <summary>
        /// 范围终点
        /// </summary>
        [DisplayName("范围终点")]
        public double? MaxValue { get; set; }
        /// <summary>
        /// 字典Value
        /// </summary>
        [DisplayName("字典Value")]
        public string Value { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DisplayName("备注")]
        public string Remark { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get; set; } = true;
    }
}
