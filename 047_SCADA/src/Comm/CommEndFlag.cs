using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Comm {
	//检查数据完整度
	[Obsolete("请使用ResponseInfo取代")]
	public class CommEndFlag {
		/// <summary>
		/// Each end-marker mode is tested in turn, and the first mode that is satisfied returns
		/// true. IsEndFlagShown is shared by all modes, so it keeps its value across calls until
		/// Reset.
		/// </summary>
		public ASCII? FixedEndChar { get; set; }
		public byte? FixedEndByte { get; set; }
		public List<ASCII> FixedEndChars { get; set; } = new List<ASCII>();
		public int EndBytesLength { get; set; }

		public int? FixedLength { get; set; }
		//最小长度
		public int MinLength { get; set; } = 0;
		//最大长度 
		public int MaxLength { get; set; } = int.MaxValue;

		public bool CRC { get; set; }

		private int EndFlagShowBytes { get; set; }
		private bool IsEndFlagShown { get; set; } = false;
		private int EndFlagPosition { get; set; }


		/// <summary>
		/// Called once per arriving chunk. After the end marker appears, FixedEndChar mode waits until
		/// EndBytesLength bytes follow it; the other modes count each further call as one more byte
		/// until EndBytesLength is reached.
		/// </summary>
		public bool CheckEndFlag(List<byte> source) {
			if (FixedEndChar != null) {
				if(IsEndFlagShown) {
					EndFlagShowBytes++;
					if(EndFlagPosition > 0 && source.Count - EndFlagPosition >= EndBytesLength) {
						return true;
					}
				}
				for (int k = Math.Min(EndBytesLength, source.Count - 1); EndFlagPosition == 0 && k >= 0; k--) {
					if (source[source.Count - 1 - k] == (byte)FixedEndChar && source.Count - k >= MinLength) {
						IsEndFlagShown = true;
						EndFlagPosition = source.Count - k;
						if (k >= EndBytesLength) {
							return true;
						}
					}
				}
			}
			if (FixedEndByte != null) {
				if (IsEndFlagShown) {
					EndFlagShowBytes++;
					if (EndFlagShowBytes >= EndBytesLength) {
						return true;
					}
				}
				if (source.Count >= 1 && source[source.Count - 1] == FixedEndByte) {
					if (source.Count >= MinLength) {
						IsEndFlagShown = true;
						if (EndBytesLength == 0) {
							return true;
						}
					}
				}
			}
			if (FixedEndChars.Count > 0) {
				if (IsEndFlagShown) {
					EndFlagShowBytes++;
					if (EndFlagShowBytes >= EndBytesLength) {
						return true;
					}
				}
				// When the tail does not match the markers, this mode is skipped, and
				// the FixedLength and CRC checks below are still tested.
				if (source.Count >= FixedEndChars.Count) {
					bool matched = true;
					for (int i = source.Count - FixedEndChars.Count, j = 0; j < FixedEndChars.Count; j++) {
						if (source[i + j] != (byte)FixedEndChars[j]) {
							matched = false;
							break;
						}
					}
					if (matched)
						IsEndFlagShown = true;
					if (matched && EndBytesLength == 0) 
						return true;
				}
			}
			if (FixedLength != null) {
				if (source.Count >= FixedLength) {
					return true;
				}
			}
			if (CRC) {
				// A zero CRC result over the whole buffer, trailing CRC included, is taken to mean
				// a complete frame.
				var checkResult = source.CheckCRC(0xFFFF);
				if (checkResult == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Must be called before each new response, or a marker seen earlier still counts.
		/// </summary>
		public void Reset() {
			IsEndFlagShown = false;
			EndFlagShowBytes = 0;
			EndFlagPosition = 0;
		}
	}
}
