/*
 * Wraps each outgoing payload in a fixed byte frame before sending it over the base TCP channel,
 * and strips fixed-size framing from the reply. ReadBytes sends through the overridden SendBytes,
 * waits for a reply that ends with 0x10 0x03 plus two bytes, then keeps only the bytes from offset
 * 64 up to the last four.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.Comm {
	/// <summary>
	/// GOT数据通讯
	/// </summary>
	[DisplayName("以太网GOT透传(TCP)")]
	[Obsolete]
	public class GOTTcpComm : TcpComm {
		public GOTTcpComm(string iPAddr, int port) : base(iPAddr, port) {
			CommInfo = $"GOT:{IPAddress}:{Port}({RespondTimeOut},{MinInterval})";
		}

		public override bool SendBytes(IEnumerable<byte> bytes) {
			int packageLength = 0;
			// Frame template; its hex pairs are parsed into a new byte list on every call.
			string byteString = "10 02 5e 00 00 00 fc 00 00 00 00 00 12 12 00 00 00 ff ff 03 00 00 ff 03 00 00 2f 00 1c 09 1a 18 00 00 00 00 00 00 00 00 00 fc 00 00 12 12 04 14 00 01 13 96 c0 a8 03 12 01 02 bf 00 00 00 10 03 01 01";
			List<byte> list = StringToBytes(byteString);
			// The payload goes in at index 62, and the little-endian length at indices 26 and 27
			// is the payload count plus 34; a 10-byte payload gives 44, so list[26] = 44 and
			// list[27] = 0.
			list.InsertRange(62, bytes.ToArray());
			packageLength = bytes.Count() + 34;
			list[26] = (byte)(packageLength % 0x100);
			list[27] = (byte)(packageLength / 0x100);
			return base.SendBytes(list);
		}

		[Obsolete]
		public override List<byte> ReadBytes(List<byte> bytesToSend, CommEndFlag EF) {
			var list = new List<byte>();
			SendBytes(bytesToSend);
			// Reads with its own marker rule: the tail bytes 0x10 0x03, then EndBytesLength 2.
			list = base.ReadBytes(new CommEndFlag() {
				FixedEndChars = new List<ASCII>() { (ASCII)0x10, (ASCII)0x03 },
				EndBytesLength = 2
			});

			// A reply of 68 bytes or fewer yields a single zero byte; a 100-byte reply yields the
			// 32 bytes at offsets 64 to 95.
			byte[] readList = new byte[1];
			if (list != null && list.Count > 68) {
				readList = new byte[list.Count - 68];
				Array.ConstrainedCopy(list.ToArray(), 64, readList, 0, readList.Length);
			} else {
				"GOT TCP收到的数据为空".PrintDebugLine();
			}
			return readList.ToList();
		}

		/// <summary>
		/// Removes spaces and colons, then parses each pair of characters as one hexadecimal byte;
		/// an odd remaining length makes Substring throw.
		/// </summary>
		private List<byte> StringToBytes(string byteString) {
			string HexString1 = byteString.Replace(" ", "");
			HexString1 = HexString1.Replace(":", "");
			List<byte> HexBytes = new List<byte>();
			for (int i = 0; i < HexString1.Length; i += 2)
				HexBytes.Add(Convert.ToByte("0x" + HexString1.Substring(i, 2), 16));

			return HexBytes;
		}
	}
}
