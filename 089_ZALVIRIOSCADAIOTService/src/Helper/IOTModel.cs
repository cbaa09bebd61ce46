/*
 * Holds message-topic format strings and plain data shapes for talking to a cloud service:
 * responses for model, property and access-node lookups, a request envelope stamped with a
 * time-based serial, paged query parameters, and registration details for a monitoring connection.
 * Paged requests carry skip/take counts, and the matching responses return a total count plus one
 * page of items.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Helper
{
    public class IOTConst
    {
        /// <summary>
        /// Filled with string.Format using one argument, which becomes the last topic level; for
        /// example, abc gives SIIOT/ORDER/abc.
        /// </summary>
        public const string Subscribe = "SIIOT/ORDER/{0}";
        public const string AckTopic = "SIIOT/ORDER/ACK";
        /// <summary>
        /// Takes two format arguments; for example, 5 and timeout produce pid:5,timeout.
        /// </summary>
        public const string OrderIssuedErrorMsg = "pid:{0},{1}";

    }

    /// <summary>
    /// 测点模型实体
    /// </summary>
    public class ModelSeverResponseDto
    {
        public string code { get; set; }
        public Entities data { get; set; }
    }

    /// <summary>
    /// 测点存在性实体
    /// </summary>
    public class PropertyResponseDto
    {
        public string code { get; set; }
        public Propertise data { get; set; }
    }
    public class Propertise
    {
        public int totalCount { get; set; }
        public List<Property> items { get; set; }
    }

    public class Entities
    {
        public int totalCount { get; set; }
        public List<EntityEto> items { get; set; }

    }

    public class ServiceResponseDto
    {
        public string code { get; set; }
        public List<AccessNode> data { get; set; }
    }
    public class AccessNode
    {
        /// <summary>
        ///  首次连接cloud后，服务器下发访问站点地址。
        /// </summary>
        public string address { get; set; }

        /// <summary>
        ///  首次连接cloud后，服务器下发访问站点的通信方式。
        /// </summary>
        public string protocol { get; set; }

        /// <summary>
        ///  首次连接cloud后，服务器下发访问站点的通信端口。
        /// </summary>
        public string port { get; set; }

        /// <summary>
        ///  首次连接cloud后，服务器下发访问站点的描述。
        /// </summary>
        public string desc { get; set; }
    }
    public class IOTRequest
    {
        public string model { get; set; }
        public string service { get; set; }
        public string data { get; set; }
        /// <summary>
        /// Defaults to the current UTC tick count (100-nanosecond units) as a decimal string, taken
        /// once when the request object is constructed.
        /// </summary>
        public string sn { get; set; } = DateTime.UtcNow.Ticks.ToString();

    }
    /// <summary>
    /// 物模型简单查询参数
    /// </summary>
    public class ModelsRequestDto
    {
        public int skipCount { get; set; }
        /// <summary>
        /// Each page returns up to 1000 items by default; with skipCount 0 the first page is
        /// requested, and the next page uses skipCount 1000.
        /// </summary>
        public int takeCount { get; set; } = 1000;
        /// <summary>
        /// Created up front so callers can add to input.orgIds without a null check.
        /// </summary>
        public InputDto input { get; set; } = new InputDto();
    }
    public class PropertiesRequestDto
    {
        public int skipCount { get; set; }
        public string input { get; set; }
        public int takeCount { get; set; } = 1000;
    }
    public class InputDto
    {
        public List<string> orgIds { get; set; } = new List<string>();
    }

    public class MonitorIOTRegisterInfoModel
    {
        public string AccessProtocol { get; set; }
        public string AccessNode { get; set; }
        public int Remark { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Pwd { get; set; }
    }


}
