/*
 * Base for RPC-style channels addressed by IP and port. It meets the byte-level contract with
 * do-nothing Pause and Resume and a SendBytes that returns true, leaving exchanges to RpcCall.
 */
using System.Collections.Generic;

namespace SCADA.Comm
{
    public abstract  class BaseRpcComm : BaseComm
    {
        public BaseRpcComm()
        {
        }

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public override void Pause()
        {
            
        }

        public override void Resume()
        {
            
        }

        public override bool SendBytes(IEnumerable<byte> bytes)
        {
           return true;
        }


        public abstract T RpcCall<T>(string methodName, object[] paras = null, int timeout = 3000);
    }
}
