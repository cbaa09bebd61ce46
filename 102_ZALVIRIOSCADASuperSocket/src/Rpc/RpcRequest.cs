using System.Collections.Generic;

namespace ZALVIRIO.SCADA.SuperSocket.Rpc
{
    /// <summary>
    /// A remote call: the method by name and its arguments. A reply carries the same RequestId.
    /// </summary>
    public class RpcRequest
    {
        public string RequestId { get; set; }

        public RpcPara RpcPara { get; set; }
    }

    public class RpcPara
    {
        public string MethodName { get; set; }

        public object[] Paras { get; set; }

        /// <summary>
        /// E.g. "TokenId" for calls that need a permission.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }
    }
}
