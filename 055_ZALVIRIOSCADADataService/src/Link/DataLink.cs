using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// One northbound link of the DataService module (WebAPI, MQTT, RabbitMQ, queue, OPC UA). It is
    /// created from its ClassType when Modules/DataService.scfg is loaded.
    /// </summary>
    public abstract class DataLink : BaseObjCollection<IBaseObject>
    {
        /// <summary>
        /// The link's settings; the config class is created from the ClassType it holds.
        /// </summary>
        [JsonConverter(typeof(LinkConfigConverter))]
        public abstract LinkConfig LinkConfig { get; set; }

        [JsonIgnore]
        public bool IsRunning { get; protected set; }

        public abstract bool Init();

        public abstract bool Start();

        public abstract bool Stop();

        public abstract bool Exit();
    }

    /// <summary>
    /// Creates a link config from its ClassType, then fills it.
    /// </summary>
    public class LinkConfigConverter : Common.Repository.BaseJsonConverter<LinkConfig>
    {
    }

    /// <summary>
    /// Creates a data link from its ClassType, then fills it.
    /// </summary>
    public class DataLinkConverter : Common.Repository.BaseJsonConverter<DataLink>
    {
    }

    /// <summary>
    /// Creates a link item from its ClassType, then fills it.
    /// </summary>
    public class DataserviceItemConverter : Common.Repository.BaseJsonConverter<BaseDataserviceItem>
    {
    }
}
