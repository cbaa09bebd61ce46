/*
 * Single-method contract returning the implementing object as a JSON string.
 */
using System;
using Newtonsoft.Json.Converters;

namespace ZALVIRIO.SCADA.Common.Object
{
    public interface IJsonSerialize
    {
        /// <summary>
        /// 转为json格式字符串
        /// </summary>
        /// <returns></returns>
        string JsonSerialize();
    }
}
