/*
 * Carries one Msg to MsgReceived and NotifyMessage subscribers.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Common.Message
{
	public class MsgEventArgs : EventArgs
	{
		public Msg Msg { get; set; }

		public MsgEventArgs(Msg msg)
		{
			Msg = msg;
		}
	}
}
