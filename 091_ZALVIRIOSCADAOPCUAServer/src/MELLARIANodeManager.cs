using Newtonsoft.Json.Linq;
using Opc.Ua;
using Opc.Ua.Server;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    /// <summary>
    /// 地址空间：配置里每个Item一个变量节点，节点名（nodeFullName）为“链接名.Item名”，
    /// NodeId为 "ns=2;s=链接名.Item名"。SMDC的数据更新节点；OPC UA客户端写入可写节点时，
    /// 写入的值发回SMDC。
    /// </summary>
    public class MELLARIANodeManager : CustomNodeManager2
    {
        private const string ReadOnlyStr = "ReadOnly";
        private readonly OPCUAServer _oPCUAServer;
        private readonly Dictionary<string, BaseDataVariableState> _nodes = new Dictionary<string, BaseDataVariableState>();

        public MELLARIANodeManager(StandardServer server, OPCUAServer oPCUAServer, JObject config)
            : base(server, Namespaces.ReferenceApplications)
        {
            _oPCUAServer = oPCUAServer;
            var linkName = config["Name"]?.Value<string>();
            foreach (var item in (config["Items"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var name = item["Name"]?.Value<string>();
                if (string.IsNullOrEmpty(name))
                    continue;
                var fullName = $"{linkName}.{name}";
                var typeCode = Enum.TryParse(item["DataType"]?.Value<string>(), true, out TypeCode code) ? code : TypeCode.String;
                var node = new BaseDataVariableState
                {
                    NodeId = new NodeId($"ns=2;s={fullName}"),
                    BrowseName = name,
                    DisplayName = fullName,
                    Description = item["FullTagPath"]?.Value<string>(),
                    DataType = TypeInfo.GetBuiltInType(Type.GetType("System." + typeCode) ?? typeof(string)),
                    StatusCode = QualityStampConvertHelper.GetOPCUAServerDataQuality(0x03),
                    AccessLevel = item["RWModel"]?.Value<string>() == ReadOnlyStr ? AccessLevels.CurrentRead : AccessLevels.CurrentReadOrWrite,
                    OnSimpleWriteValue = OnWriteValue
                };
                node.UserAccessLevel = node.AccessLevel;
                _nodes[fullName] = node;
                AddPredefinedNode(server.DefaultSystemContext, node);
            }
        }

        public int NodeCount => _nodes.Count;

        /// <summary>
        /// 按名称取节点（"链接名.Item名"），不存在时为null
        /// </summary>
        public BaseDataVariableState GetNode(string nodeFullName)
        {
            return nodeFullName != null && _nodes.TryGetValue(nodeFullName, out var node) ? node : null;
        }

        /// <summary>
        /// SMDC发来的一个数据：{Key, Value, QualityStamp, TimeStamp}
        /// </summary>
        public void UpdateData(JObject data)
        {
            var node = GetNode(data["Key"]?.Value<string>());
            if (node == null)
                return;
            var value = data["Value"]?.ToObject<object>();
            var qualityStamp = data["QualityStamp"]?.Value<ushort>() ?? 0;
            var timeStamp = data["TimeStamp"]?.Value<DateTime>() ?? DateTime.Now;
            lock (Lock)
            {
                node.Value = ConvertValue(node, value);
                node.StatusCode = QualityStampConvertHelper.GetOPCUAServerDataQuality(qualityStamp);
                node.Timestamp = timeStamp;
            }
            node.ClearChangeMasks(Server.DefaultSystemContext, false);
        }

        private static object ConvertValue(BaseDataVariableState node, object value)
        {
            if (value == null)
                return null;
            try
            {
                switch (node.DataType)
                {
                    case BuiltInType.Boolean: return Convert.ToBoolean(value);
                    case BuiltInType.SByte: return Convert.ToSByte(value);
                    case BuiltInType.Byte: return Convert.ToByte(value);
                    case BuiltInType.Int16: return Convert.ToInt16(value);
                    case BuiltInType.UInt16: return Convert.ToUInt16(value);
                    case BuiltInType.Int32: return Convert.ToInt32(value);
                    case BuiltInType.UInt32: return Convert.ToUInt32(value);
                    case BuiltInType.Int64: return Convert.ToInt64(value);
                    case BuiltInType.UInt64: return Convert.ToUInt64(value);
                    case BuiltInType.Float: return Convert.ToSingle(value);
                    case BuiltInType.Double: return Convert.ToDouble(value);
                    case BuiltInType.String: return Convert.ToString(value);
                    case BuiltInType.DateTime: return Convert.ToDateTime(value);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"{OPCUAServer.OPCUAServerStr__OPCUAServerService}节点{node.DisplayName}的值{value}不能转为{node.DataType}：{ex.Message}");
            }
            return value;
        }

        /// <summary>
        /// OPC UA客户端写入节点：值转为节点类型后发回SMDC
        /// </summary>
        private ServiceResult OnWriteValue(ISystemContext context, NodeState node, ref object value)
        {
            var variable = (BaseDataVariableState)node;
            value = ConvertValue(variable, value);
            _oPCUAServer.RecDataAndConfigService?.SendDataToMELLARIA(variable.DisplayName, value,
                QualityStampConvertHelper.GetMELLARIADataQuality(StatusCodes.Good), DateTime.Now);
            return ServiceResult.Good;
        }
    }
}
