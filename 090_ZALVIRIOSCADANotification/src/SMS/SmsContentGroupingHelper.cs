/*
 * Cuts message text into SMS-sized parts and tags each part as ASCII or UCS2. SplitMessage with a
 * send mode fixes one encoding for the whole text, taken from the mode or, in other modes, from
 * IsAscii. It uses the smaller limits when concatenation headers will be added. The length-only
 * overload does the plain cutting and also slices modem writes in SMSHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.Resource.Helper;

namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class SmsContentGroupingHelper
	{
		public static readonly int MaxAsciiLimit = 160;

		public static readonly int MaxUcs2Limit = 70;

		/// <summary>
		/// These are the 160 and 70 single-part limits less room for a concatenation header.
		/// </summary>
		public static readonly int AsciiLimit = 153;

		public static readonly int Ucs2Limit = 67;

		public static readonly string Ucs2Mode = "UCS2Text";

		public static readonly string AsciiMode = "ASCIIText";

		public static List<Tuple<string, string>> SplitMessage(string content, SendMode sendMode, bool combiningMessage)
		{
			bool flag;
			switch (sendMode)
			{

				case SendMode.Ucs2Pdu:
					flag = false;
					break;
				case SendMode.Default7BitPdu:
					flag = true;
					break;
				default:
					flag = IsAscii(content);
					break;
			}
			int length;
			if (combiningMessage)
			{
				// For example, 400 ASCII characters with combining give parts of 153, 153 and 94.
				length = (flag ? AsciiLimit : Ucs2Limit);
			}
			else
			{
				length = (flag ? MaxAsciiLimit : MaxUcs2Limit);
			}
			List<string> source = SplitMessage(content, length);
			string modeStr = flag ? AsciiMode : Ucs2Mode;
			return (from item in source
				select new Tuple<string, string>(modeStr, item)).ToList();
		}

		public static List<Tuple<string, string>> SplitMessageAutoLength(string content)
		{
			List<Tuple<string, string>> list = new List<Tuple<string, string>>();
			while (content.Length > 0)
			{
				string modeStr = null;
				string text;
				// A 160-char chunk is taken only when it is pure ASCII; otherwise the part is cut
				// back to at most 70 chars.
				if (content.Length > MaxAsciiLimit && IsAscii(content.Substring(0, MaxAsciiLimit)))
				{
					text = content.Substring(0, MaxAsciiLimit);
					modeStr = AsciiMode;
				}
				else
				{
					// Exactly 160 characters also lands here, since the test above needs more than
					// 160, and is cut at 70.
					text = ((content.Length > MaxUcs2Limit) ? content.Substring(0, MaxUcs2Limit) : content);
					modeStr = (IsAscii(text) ? AsciiMode : Ucs2Mode);
				}
				list.Add(new Tuple<string, string>(modeStr, text));
				content = content.Remove(0, text.Length);
			}
			return list;
		}

		/// <summary>
		/// Null returns null and empty text returns an empty list. The last part holds whatever is
		/// left over.
		/// </summary>
		public static List<string> SplitMessage(string content, int length)
		{

			if (content == null) return null; 

			 {
				List<string> list = new List<string>();
				while (content.Length > length)
				{
					string item = content.Substring(0, length);
					list.Add(item);
					content = content.Substring(length);
				}
				if (content.Length > 0)
				{
					list.Add(content);
				}
				return list;
			}
		}

		/// <summary>
		/// Encoding.ASCII turns non-ASCII characters into '?', so the round trip differs from the
		/// input whenever one is present.
		/// </summary>
		public static bool IsAscii(string value)
		{
			string @string = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(value));
			return value == @string;
		}
	}
}
