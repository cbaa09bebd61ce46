/*
 * Carries one part from SMSHelper to PDUEncoding: its text, part number Tag of Sum parts, the
 * shared reference Random, both numbers, the concatenation switch and the encoding.
 */
namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class SmsInfo
	{
		public string Message
		{
			get;
			set;
		}

		public int Sum
		{
			get;
			set;
		}

		public int Tag
		{
			get;
			set;
		}

		public int Random
		{
			get;
			set;
		}

		public string CenterNumber
		{
			get;
			set;
		}

		public string TargerNumber
		{
			get;
			set;
		}

		public bool CombiningMessage
		{
			get;
			set;
		}

		public SmsDataEncoding DataEncodingMode
		{
			get;
			set;
		}
	}
}
