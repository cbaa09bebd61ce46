/*
 * Json.NET contract resolver that drops members marked MessageJsonIgnore and keeps members marked
 * MessageJsonInclude even if they are otherwise ignored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class LimitPropsContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// When true, every property has Ignored cleared, so Json.NET's own ignore markers such as
        /// JsonIgnore stop applying, while MessageJsonIgnore still removes members.
        /// </summary>
        public bool IsDisenableJsonIgnore { get; set; }
        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            return base.CreateProperties(type, memberSerialization)
                         .Where(p =>
                         {
                             if (IsDisenableJsonIgnore || p.AttributeProvider.GetAttributes(typeof(MessageJsonIncludeAttribute), true).Count > 0)
                             {
                                 p.Ignored = false;
                             }
                             // A member is dropped only when it has MessageJsonIgnore without
                             // MessageJsonInclude, so a member with both is kept.
                             return !(p.AttributeProvider.GetAttributes(typeof(MessageJsonIgnoreAttribute), true).Count > 0) || p.AttributeProvider.GetAttributes(typeof(MessageJsonIncludeAttribute), true).Count > 0;
                         })
                             .ToList();
        }
    }

}
