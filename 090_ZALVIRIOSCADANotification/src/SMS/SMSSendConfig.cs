/*
 * Send settings read by SMSHelper: chunked writing and its pause, retry limit, reply wait in
 * seconds, concatenation headers and the send mode.
 */
using ZALVIRIO.SCADA.Resource.Helper;

namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class SMSSendConfig
	{
		public bool IsGrouping
		{
			get;
			set;
		}
		public int SleepTime { get; set; } = 50;

		public int SendDataLength { get; set; } = 10;

		public int MaxRetryCount { get; set; } = 1;

		public bool CombiningMessage { get; set; } = true;

		public int MaxWaitTime { get; set; } = 14;

		public SendMode MessageSendMode
		{
			get;
			set;
		}
	}
}
