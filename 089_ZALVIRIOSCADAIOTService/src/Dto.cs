using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOTService.Enum;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using ZALVIRIO.SCADA.Common.Diapatcher;

namespace ZALVIRIO.SCADA.IOTService
{
    /// <summary>
    /// Readers must pick how to deserialize Value from Type.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// StringEnumConverter serializes Type as its enum member name rather than its number, so
        /// renaming a DataType member changes the JSON and breaks peers that still send the old
        /// name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DataType Type { get; set; }

        /// <summary>
        /// Nullable so messages that answer no request serialize it as null instead of 0.
        /// </summary>
        public long? ResponseMsgId { get; set; }
        /// <summary>
        /// Json where T is List&lt;EntityEto&gt; or List&lt;PropertyEto&gt; or List&lt;OutsideSupplyServiceResultEto&gt;
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Unlike Value, which carries entity lists as a JSON string, Models holds them as typed
        /// objects.
        /// </summary>
        public List<EntityEto> Models { get; set; }
    }
    /// <summary>
    /// 数据单元(优化队列里存的就是这玩意)
    /// </summary>
    public class DataUnit {
        public Guid Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        public List<Property> Properties { get; set; }
    }

    public class EntityEto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FriendlyName { get; set; }
        public string Desc { get; set; }
        public List<Guid> SubEntityIds { get; set; }
        public List<Property> Properties { get; set; }
        public List<Service> Services { get; set; }
        /// <summary>
        /// Initialized so a new EntityEto always has a non-null DispatcherConfig; Json.NET
        /// populates this existing instance, but an explicit null in the JSON still sets it to
        /// null.
        /// </summary>
        public DispatcherSetting DispatcherConfig { get; set; } = new DispatcherSetting();
    }

    /// <summary>
    /// 记录前端订阅内容
    /// 用于IOT重逻辑业务(关联计算等)计算推送到API不需要再推前端
    /// </summary>
    public class FrontSubscribeDto
    {
        /// <summary>
        /// 连接类型
        /// </summary>
        public Enum.CommunicationType CommunicationType { get; set; }
        /// <summary>
        /// session的 ID,用于识别同一用户,一般登录用户拥有2个或更多session
        /// </summary>
        public int SessionId { get; set; }
        /// <summary>
        /// 前端订阅的项的下封报告者
        /// </summary>
        public string Reporter { get; set; }
        /// <summary>
        /// 前端订阅的设备
        /// </summary>
        public Guid? EntityId { get; set; }

        /// <summary>
        /// 前端订阅的属性ID
        /// </summary>
        public Guid PropertyId { get; set; }

        /// <summary>
        /// 前端订阅的属性名
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// 前端订阅类型(设备活动、报警活动)
        /// </summary>
        public string Type { get; set; }
        
        /// <summary>
        /// 备用
        /// </summary>
        public string TypeParam { get; set; }
    }
}
