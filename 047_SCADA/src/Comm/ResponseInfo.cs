/*
 * Decides when a reply waiting in ReceiveBuffer is complete, under the rule chosen by
 * ResponseType. Every check polls the buffer every 10 ms until its condition holds, its deadline
 * passes or Dispose is called, and reports through dataCount how many leading bytes form the
 * reply. Two-stage types first find a boundary by fixed length or end flags. They then pass the
 * bytes up to that boundary to ComputeLengthFromData or ComputeFlagsFromData and wait from that
 * offset for the derived length or flags. ReceiveBuffer must be set before CheckResponseInfo is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace SCADA.Comm {
	public class ResponseInfo {
		public delegate byte[] ComputeFlags(byte[] data);
		public delegate int ComputeLength(byte[] data);

		private bool isDispose = false;

		public ResponseInfo() {

		}
		public ResponseInfo(ResponseType responseType) {
			ResponseType = responseType;
		}

		public ResponseType ResponseType { get; set; }
		public byte[] EndFlags { get; set; }

		public int Length { get; set; }
		/// <summary>
		/// 使用Flag,未知Length时，计算长度
		/// </summary>
		public ComputeLength ComputeLengthFromData { get; set; }

		public ComputeFlags ComputeFlagsFromData { get; set; }

		public ConcurrentList<byte> ReceiveBuffer { get; set; }

		/// <summary>
		/// Unrecognised ResponseType values fall to default and return false with dataCount 0.
		/// </summary>
		public bool CheckResponseInfo(int timeout,out int dataCount) {
			dataCount = 0;
			bool result = false;
				switch (ResponseType) {
				case ResponseType.Length:
					result = CheckLength(0, Length, timeout,out dataCount);
					break;
				case ResponseType.EndFlag:
					result = CheckEndFlag(0, EndFlags, timeout, out dataCount);
					break;
				case ResponseType.FlagAndKnownLength:
					result = CheckFlagAndKnownLength(EndFlags, Length, timeout, out dataCount);
					break;
				case ResponseType.FlagAndUnknownLength:
					result = CheckFlagAndUnknownLength(timeout, out dataCount);
					break;
				case ResponseType.LengthAndUnknownLength:
					result = CheckLengthAndUnknownLength(timeout, out dataCount);
					break;
				case ResponseType.LengthAndUnknownFlag:
					result = CheckLengthAndUnknownFlag(timeout, out dataCount);
					break;
				case ResponseType.FlagAndUnknownFlag:
					result =CheckFlagAndUnknownFlag(timeout, out dataCount);
					break;
				case ResponseType.UnKnown:
					result = CheckUnknown(timeout, out dataCount);
					break;
				default:
					break;
				}
			return result;
		}

		/// <summary>
		/// Counts bytes from checkStartIndex on; a timeout of zero or less means 10000 ms. On
		/// success dataCount is set to exactly length, not to the bytes present: with start 5,
		/// length 8 and 15 buffered bytes, 10 ≥ 8, so it returns true with dataCount 8. On timeout
		/// dataCount holds the last count seen.
		/// </summary>
		private bool CheckLength(int checkStartIndex, int length,int timeout, out int dataCount) {
			bool result = false;

			var timeStart = DateTime.UtcNow;
			var timeEnd = timeStart.AddMilliseconds(timeout <= 0 ? 10000 : timeout);
			dataCount = ReceiveBuffer.Count - checkStartIndex;
			while (!IsTimeout(timeStart, timeEnd)) {
				dataCount = ReceiveBuffer.Count - checkStartIndex;
				if (dataCount >= length) {
					result = true;
					break;
				}
				if (IsTimeout(timeStart, timeEnd)) {
					break;
				}
				Thread.Sleep(10);
			}

			if (result) {
				dataCount = length;
			}
			return result;
		}
		//从start开始检查，flags能否在ReceiveBuffer中returnCount的位置包括结尾flag
		private bool CheckEndFlag(int checkStartIndex, byte[] endFlags, int timeout, out int dataCount) {
			// Rescans a copy from checkStartIndex only when the buffer size has changed, using
			// dataCount to remember the last size. On a match dataCount becomes the end of the
			// flags relative to checkStartIndex: flags 0D 0A in 41 42 0D 0A 43 match at i = 2,
			// giving 4. The timeout is used as given, without the 10000 ms default, and on timeout
			// dataCount holds the last absolute buffer size.
			dataCount = 0;
			if (checkStartIndex < 0 || endFlags == null || endFlags.Length == 0) {
				return false;
			}
			var timeStart = DateTime.UtcNow;
			var timeEnd = timeStart.AddMilliseconds(timeout);
			while (!IsTimeout(timeStart, timeEnd)) {
				if (dataCount != ReceiveBuffer.Count) {
					dataCount = ReceiveBuffer.Count;
					byte[] b = new byte[dataCount - checkStartIndex];
					ReceiveBuffer.CopyTo(checkStartIndex, b, 0, dataCount - checkStartIndex);
					// The earliest match wins, so any later occurrence of the flags is left
					// outside dataCount.
					for (int i = 0; i < b.Length - endFlags.Length + 1; i++) {
						for (int j = 0; j < endFlags.Length; j++) {
							if (b[i + j] != endFlags[j]) {
								break;
							}
							if (j == endFlags.Length - 1) {
								dataCount = i + j + 1;
								return true;
							}
						}
					}
				}
				Thread.Sleep(10);
			}
			return false;
		}

		/// <summary>
		/// Waits the whole timeout (10000 ms when zero or less) unless disposed, then succeeds if
		/// any byte arrived, with dataCount set to the full buffer size.
		/// </summary>
		private bool CheckUnknown(int timeout, out int dataCount) {
			var timeStart = DateTime.UtcNow;
			var timeEnd = timeStart.AddMilliseconds(timeout <= 0 ? 10000 : timeout);
			dataCount = ReceiveBuffer.Count;
			while (!IsTimeout(timeStart, timeEnd)) {
				dataCount = ReceiveBuffer.Count;
				if (IsTimeout(timeStart, timeEnd)) {
					return dataCount != 0;
				}
				Thread.Sleep(10);
			}
			dataCount = ReceiveBuffer.Count;
			return dataCount != 0;
		}

		/// <summary>
		/// Finds the flags, then waits for length more bytes after them; the result adds both
		/// parts, so flags ending at 6 with length 2 need 8 bytes and give dataCount 8. Each stage
		/// gets its own timeout, so the wait can last up to twice the timeout.
		/// </summary>
		private bool CheckFlagAndKnownLength(byte[] endFlags, int length, int timeout, out int dataCount) {
			dataCount = 0;
			int l = 0;
			bool flag = CheckEndFlag(0, endFlags, timeout, out dataCount);
			if (flag) {
				flag = CheckLength(dataCount, length, timeout, out l);
			}
			dataCount += l;
			return flag;
		}

		/// <summary>
		/// ComputeLengthFromData sees only the bytes up to the flags and must be set; a result of
		/// zero or less keeps the flag-only success with no extra bytes.
		/// </summary>
		private bool CheckFlagAndUnknownLength(int timeout, out int dataCount) {
			dataCount = 0;
			int l = 0;
			bool flag = CheckEndFlag(0, EndFlags, timeout, out dataCount);
			if (flag) {
				var data = new byte[dataCount];
				ReceiveBuffer.CopyTo(0, data, 0, dataCount);
				var tempLength = ComputeLengthFromData(data);
				if (tempLength > 0) {
					flag = CheckLength(dataCount, tempLength, timeout, out l);
				}
			}
			dataCount += l;
			return flag;
		}

		/// <summary>
		/// Reads a fixed-length header, asks ComputeLengthFromData how many bytes follow it, and
		/// waits for those; for Length 6 and a computed 10, success gives dataCount 16.
		/// </summary>
		private bool CheckLengthAndUnknownLength(int timeout, out int dataCount) {
			int c = 0;
			bool flag = CheckLength(0, Length, timeout, out dataCount);
			if (flag) {
				var data = new byte[dataCount];
				ReceiveBuffer.CopyTo(0, data, 0, dataCount);
				var tempLength = ComputeLengthFromData(data);
				if (tempLength > 0) {
					flag = CheckLength(dataCount, tempLength, timeout, out c);
				}
			}
			dataCount += c;
			return flag;
		}

		/// <summary>
		/// After the Length bytes, the flags returned by ComputeFlagsFromData are searched from
		/// that offset; a null or empty result keeps the length-only success.
		/// </summary>
		private bool CheckLengthAndUnknownFlag(int timeout, out int dataCount) {
			dataCount = 0;
			int l = 0;
			bool flag = CheckLength(0, Length, timeout, out dataCount);
			if (flag) {
				var data = new byte[dataCount];
				ReceiveBuffer.CopyTo(0, data, 0, dataCount);
				var tempEndFlag = ComputeFlagsFromData(data);
				if (tempEndFlag != null && tempEndFlag.Length > 0) {
					flag = CheckEndFlag(dataCount, tempEndFlag, timeout, out l);
				}
			}
			dataCount += l;
			return flag;
		}

		/// <summary>
		/// Like the known-flag search, but the second flag set comes from ComputeFlagsFromData
		/// applied to the bytes through the first flags, and it is searched only after them.
		/// </summary>
		private bool CheckFlagAndUnknownFlag(int timeout, out int dataCount) {
			dataCount = 0;
			int l = 0;
			bool flag = CheckEndFlag(0, EndFlags, timeout, out dataCount);
			if (flag) {
				var data = new byte[dataCount];
				ReceiveBuffer.CopyTo(0, data, 0, dataCount);
				var tempEndFlags = ComputeFlagsFromData(data);
				if (tempEndFlags != null && tempEndFlags.Length > 0) {
					flag = CheckEndFlag(dataCount, tempEndFlags, timeout, out l);
				}
			}
			dataCount += l;
			return flag;
		}

		/// <summary>
		/// Also true when the clock has moved back before startTime, or after Dispose, which makes
		/// every waiting check stop on its next poll.
		/// </summary>
		private bool IsTimeout(DateTime startTime, DateTime endTime) {
			bool result = false;
			DateTime now = DateTime.UtcNow;
			if (now < startTime || now > endTime || isDispose) {
				result = true;
			}
			return result;
		}

		public void Dispose() {
			this.isDispose = true;
		}

		/// <summary>
		/// Copies the configuration only; the clone has no ReceiveBuffer and is not disposed.
		/// </summary>
		public ResponseInfo Clone() {
			return new ResponseInfo(this.ResponseType) { 
				Length = Length ,
				ComputeFlagsFromData = ComputeFlagsFromData,
				ComputeLengthFromData = ComputeLengthFromData,
				EndFlags = EndFlags
			};
		}
	}
}
