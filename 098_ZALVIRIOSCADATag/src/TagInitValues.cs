/*
 * Holds initial tag values and their timestamps in two string-keyed dictionaries. Dispose empties
 * both but keeps the same dictionary objects, so the instance can still be filled after disposal.
 */
namespace ZALVIRIO.SCADA.Tag
{
    using System;
    using System.Collections.Generic;

    public class TagInitValues : IDisposable
    {
        #region 属性
        /// <summary>
        /// 变量值
        /// </summary>
        public Dictionary<string, object> TagValueMap { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// 时间戳
        /// </summary>
        public Dictionary<string, DateTime> TimeStampMap { get; set; } = new Dictionary<string, DateTime>();
        #endregion

        #region 方法        

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            TagValueMap.Clear();
            TimeStampMap.Clear();
        }
        #endregion
    }
}
