/*
 * A BaseComm channel that keeps an OpcUaConfig; Pause and Resume have empty bodies, RouteOK always
 * returns true, and SendBytes returns true without writing anything.
 */
using System.Collections.Generic;

using System.ComponentModel;
using SCADA.OpcUa;

namespace SCADA.Comm {
	[DisplayName("OpcUa(OpcUa通道)")]
	[Description("OPCUA通信方式")]
	public class OpcUaComm : BaseComm {
		public OpcUaConfig UaConfing { get; private set; }

		public OpcUaComm(OpcUaConfig config) {
			this.UaConfing = config;
		}

		public override void Pause() {
		}

		public override void Resume() {
		}

		public override bool RouteOK() {
			return true;
		}

		public override bool SendBytes(IEnumerable<byte> bytes) {
			return true;
		}
	}
}
