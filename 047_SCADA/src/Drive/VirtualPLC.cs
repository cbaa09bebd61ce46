/*
 * Stands in for a PLC with no device behind it: it disposes any comm it is given, reports itself
 * Connected, and answers reads with null and writes with false.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.Drive
{
    [DisplayName("虚拟的PLC")]
    [Description("虚拟的PLC 用来占位")]
    public class VirtualPLC : BaseProtocol
    {
        public VirtualPLC(IComm comm, int address) : base(comm, address)
        {
            Init();
        }

        public VirtualPLC(IComm comm, string address) : base(comm, address)
        {
            Init();
        }

        public override void BeginListen(List<string> regNames, int pollRate = 500)
        {
            // Only this list overload starts register reading; the string overload does nothing.
            RegReadingRegister();
        }

        public override void BeginListen(string regNames, int pollTime = 500)
        {
        }

        private void Init()
        {
            Comm?.Dispose();
            ConnectState = ConnectStates.Connected;
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            return null;
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return false;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return null;
        }
    }
}
