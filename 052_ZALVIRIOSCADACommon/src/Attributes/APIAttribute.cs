/*
 * Marks a method with text describing it: a summary, a description of the return value and one
 * description per parameter, set either through the properties or through the constructor.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Attributes
{
    /// <summary>
    /// 内部全局接口 特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class APIAttribute : Attribute
    {
        /// <summary>
        /// 方法描述
        /// </summary>
        public string Summary { get; set; }
        /// <summary>
        /// 参数描述
        /// </summary>
        public string[] Params { get; set; }
     
        /// <summary>
        /// 返回描述
        /// </summary>
        public string Returns { get; set; }

        public APIAttribute()
        {
        }
        /// <summary>
        /// Parameter descriptions come last as a params array, so they can be listed inline after
        /// the summary and the return description.
        /// </summary>
        public APIAttribute(string summary, string returns, params string[] paramsDesc)
        {
            this.Summary = summary;
            this.Returns = returns;
            this.Params =paramsDesc;
        }
    }
}
