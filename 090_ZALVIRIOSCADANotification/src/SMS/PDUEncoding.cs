/*
 * Builds the hex string of an SMS-SUBMIT PDU for a GSM modem from an SmsInfo. Encodedsms joins the
 * encoded service-centre number, fixed header octets, the target number in semi-octet order, a
 * data coding octet and user data from either the UCS2 or the 7-bit packer. When the message is
 * one part of several, GetUserDataHead puts a concatenation header in front of the user data.
 * Encodedsms also sets nLength, which a caller needs for AT+CMGS, so one instance serves one part
 * at a time. ReadFlag hands out a process-wide reference number that all parts of one message
 * share.
 */
using System;
using System.IO;
using System.Text;

namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class PDUEncoding
	{
		/// <summary>
		/// Guards _flag for all instances and threads.
		/// </summary>
		private static readonly object LockObj = new object();
		private static int _flag;
		/// <summary>
		/// Octet count of the PDU without the service-centre part, written as at least two decimal
		/// digits by each Encodedsms call.
		/// </summary>
		public string nLength;

		/// <summary>
		/// Writes the text as big-endian UTF-16 hex behind a length octet that counts text bytes
		/// plus header octets. For example, "A" with no header gives 020041, and a 12-character
		/// header adds 6 to that length.
		/// </summary>
		public string Ucs2Encoded(string srvContent, string udh)
		{
			Encoding encoding = Encoding.BigEndianUnicode;
			string text = null;
			byte[] bytes = encoding.GetBytes(srvContent);
			for (int i = 0; i < bytes.Length; i++)
			{
				text += BitConverter.ToString(bytes, i, 1);
			}
			return string.Format("{0:X2}{1}", bytes.Length + udh.Length / 2, udh + text);
		}

		/// <summary>
		/// Length octet counts septets, not bytes. With a 6-octet header the text must start one
		/// fill bit later, so seven zero bytes are packed in front and the first six packed octets
		/// are dropped. The 49 zero bits fill six octets plus one bit, which leaves the text
		/// aligned behind that bit, and the count becomes the text length plus 7.
		/// </summary>
		public string Default7BitEncoded(string content, string udh)
		{
			string result;
			if (string.IsNullOrEmpty(udh) || udh.Length / 2 != 6)
			{
				string septetsHex = BitConverter.ToString(OctetsToSeptets(Encoding.ASCII.GetBytes(content)));
				septetsHex = septetsHex.Replace("-", string.Empty);
				result = string.Format("{0:X2}{1}", content.Length + ((string.IsNullOrEmpty(udh)) ? 0 : (udh.Length / 2 + 1)), udh + septetsHex);
			}
			else
			{
				byte[] padding = new byte[7];
				byte[] bytes = Encoding.ASCII.GetBytes(content);
				byte[] paddedContent = new byte[padding.Length + content.Length];
				Array.Copy(padding, paddedContent, padding.Length);
				Array.Copy(bytes, 0, paddedContent, padding.Length, bytes.Length);
				byte[] packed = OctetsToSeptets(paddedContent);
				byte[] packedContent = new byte[packed.Length - 6];
				Array.Copy(packed, 6, packedContent, 0, packedContent.Length);
				string septetsHex = BitConverter.ToString(packedContent);
				septetsHex = septetsHex.Replace("-", string.Empty);
				result = string.Format("{0:X2}{1}", content.Length + udh.Length / 2 + 1, udh + septetsHex);
			}
			return result;
		}

		/// <summary>
		/// "12345" swaps to 2143F5, gains the 91 type octet and then the octet count, giving
		/// 04912143F5. Null, empty or "00" yields just 00.
		/// </summary>
		public string EncodedCenterNumber(string srvCenterNumber)
		{
			string result;
			if (string.IsNullOrEmpty(srvCenterNumber) || srvCenterNumber.Replace(" ", string.Empty) == "00")
			{
				result = "00";
			}
			else
			{
				string text = null;
				int length = srvCenterNumber.Length;

				for (int num = 1; num < length; num += 2)
				{
					text += srvCenterNumber[num];
					text += srvCenterNumber[num - 1];
				}
				if (length % 2 != 0)
				{
					text += "F";
					text += srvCenterNumber[length - 1];
				}
				text = string.Format("91{0}", text);
				text = string.Format("{0:X2}{1}", text.Length / 2, text);
				result = text;
			}
			return result;
		}

		/// <summary>
		/// Swaps each digit pair and pads an odd count with F, so "12345" becomes 2143F5. The
		/// caller adds the length and type octets.
		/// </summary>
		public string EncodedNumber(string srvNumber)
		{
			string text = null;
			int length = srvNumber.Length;

			for (int num = 1; num < length; num += 2)
			{
				text += srvNumber[num];
				text += srvNumber[num - 1];
			}
			if (length % 2 != 0)
			{
				text += "F";
				return text + srvNumber[length - 1];
			}
			return text;
		}

		public string Encodedsms(SmsInfo smsInfo)
		{
			// The plus is stripped on the passed object itself, so the caller's SmsInfo changes.
			if (smsInfo.CenterNumber.StartsWith("+"))
			{
				smsInfo.CenterNumber = smsInfo.CenterNumber.Remove(0, 1);
			}
			if (smsInfo.TargerNumber.StartsWith("+"))
			{
				smsInfo.TargerNumber = smsInfo.TargerNumber.Remove(0, 1);
			}
			string udh = (smsInfo.Sum > 1 && smsInfo.CombiningMessage) ? GetUserDataHead(smsInfo.Tag, smsInfo.Sum, smsInfo.Random) : string.Empty;
			string userData = (smsInfo.DataEncodingMode == SmsDataEncoding.Default7bitPdu) ? Default7BitEncoded(smsInfo.Message, udh) : Ucs2Encoded(smsInfo.Message, udh);
			// First octet 51 instead of 11 marks that the user data starts with a header. The
			// target length octet counts digits, not octets.
			string pdu = $"{EncodedCenterNumber(smsInfo.CenterNumber)}{((smsInfo.CombiningMessage && smsInfo.Sum > 1) ? "51" : "11")}00{$"{smsInfo.TargerNumber.Length:X2}"}91{EncodedNumber(smsInfo.TargerNumber)}00{EncodeMode(smsInfo.DataEncodingMode)}00{userData}";
			// The service-centre hex is subtracted before halving because AT+CMGS counts only the
			// rest.
			nLength = $"{(pdu.Length - EncodedCenterNumber(smsInfo.CenterNumber).Length) / 2:D2}";
			return pdu;
		}

		private string EncodeMode(SmsDataEncoding smsDataEncoding)
		{
			string result;
			if (smsDataEncoding == SmsDataEncoding.Default7bitPdu)
			{
				result = "00";
			}
			else if (smsDataEncoding == SmsDataEncoding.Data8bitPdu)
			{
				result = "F6";
			}
			else
			{
				result = "08";
			}
			return result;
		}

		/// <summary>
		/// Byte i is shifted right by i mod 8 and topped with the low shift+1 bits of the next
		/// byte, which are removed from that byte. Every eighth byte then ends up empty and is
		/// skipped. For "hi" (68 69), the first byte takes the next byte's low bit and becomes E8,
		/// the second becomes 34, and the appended zero byte is never written, giving E8 34.
		/// </summary>
		private byte[] OctetsToSeptets(byte[] octetsArray)
		{
			int length = octetsArray.Length;
			byte[] padded = new byte[length + 1];
			Array.Copy(octetsArray, padded, length);
			length = padded.Length;

			MemoryStream memoryStream = new MemoryStream();
			for (int i = 0; i < length; i++)
			{
				int shift = i % 8;
				if (shift != 7)
				{
					int lowBits;
					if (i == length - 1)
					{
						lowBits = 0;
					}
					else
					{
						lowBits = (padded[i + 1] & PowSum(0, shift));
						padded[i + 1] -= (byte)lowBits;
					}
					padded[i] /= (byte)Math.Pow(2.0, shift);
					padded[i] += (byte)(Math.Pow(2.0, 7 - shift) * (double)lowBits);
					if (length - i > 1)
					{
						memoryStream.WriteByte(padded[i]);
					}
				}
			}
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Adds 2^bit from n down to startBit, so with startBit 0 it is a mask of the low n+1 bits;
		/// n = 2 gives 7.
		/// </summary>
		private int PowSum(int startBit, int n)
		{
			int sum = 0;

			for (int bit = n; bit >= startBit; bit--)
			{
				sum += (int)Math.Pow(2.0, bit);
			}
			return sum;
		}

		/// <summary>
		/// Header bytes are length 05, element 00 with length 03, then reference, total and part
		/// number. Flag 10, sum 3 and part 2 give 0500030A0302.
		/// </summary>
		private string GetUserDataHead(int i, int sum, int flag)
		{
			return $"050003{flag:X2}{sum:X2}{i:X2}";
		}

		/// <summary>
		/// Yields 1 to 255 and then 0, cycling across all callers.
		/// </summary>
		internal static int ReadFlag()
		{
			int result;
			lock (LockObj)
			{
				_flag++;
				if (_flag > 255)
				{
					_flag = 0;
				}
				result = _flag;
			}
			return result;
		}
	}
}
