using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Gateway.Model
{
    /// <summary>
    /// The answer of the HTTP API's calls.
    /// </summary>
    public class BaseResponse
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }
    }

    /// <summary>
    /// GetEdgeServiceNodes: FinderType "1" broadcasts on SelectedNet ("All" = every card), any other
    /// value scans StartIP..EndIP on Port.
    /// </summary>
    public class GetEdgeServiceNodesRequest
    {
        public string FinderType { get; set; }

        public string SelectedNet { get; set; }

        public string StartIP { get; set; }

        public string EndIP { get; set; }

        public int Port { get; set; }
    }

    public class GetEdgeServiceNodesResponse
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public List<EdgeServiceNode> Data { get; set; } = new List<EdgeServiceNode>();
    }

    /// <summary>
    /// A service node found on the network.
    /// </summary>
    public class EdgeServiceNode
    {
        public string Ip { get; set; }

        public int Port { get; set; }

        public string Name { get; set; }

        public string SN { get; set; }
    }

    /// <summary>
    /// The box's registration with the IoT platform (IOTListenerConfig.syscfg): the platform
    /// service that gives the access nodes, and the credentials of the MQTT link.
    /// </summary>
    public class IOTRegisterInfo
    {
        public string AccessProtocol { get; set; }

        public string AccessNode { get; set; }

        public int Remark { get; set; }

        public string UserName { get; set; }

        public string Pwd { get; set; }
    }

    public class AccessNodeResponse
    {
        public string code { get; set; }

        public List<AccessNode> data { get; set; }
    }

    public class AccessNode
    {
        public string address { get; set; }

        public string protocol { get; set; }

        public string port { get; set; }

        public string desc { get; set; }
    }

    /// <summary>
    /// A message of the IoT MQTT link (JSON); a DataIssue carries properties to set.
    /// </summary>
    public class Message
    {
        public MessageType Type { get; set; }

        public string Reporter { get; set; }

        public List<MessageData> Datas { get; set; } = new List<MessageData>();

        public override string ToString()
        {
            return JsonHelper.JsonSerialize(this);
        }
    }

    public class MessageData
    {
        public DataType Type { get; set; }

        public List<MessageModel> Models { get; set; } = new List<MessageModel>();
    }

    public class MessageModel
    {
        public string Id { get; set; }

        public List<Property> Properties { get; set; } = new List<Property>();
    }

    /// <summary>
    /// One property of a DataIssue: the system tag Id, the value to set and, in the answer,
    /// IssueStatus 1 once applied.
    /// </summary>
    public class Property
    {
        public Guid Id { get; set; }

        public string IssueValue { get; set; }

        public int IssueStatus { get; set; }
    }
}
