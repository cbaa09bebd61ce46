/*
 * Event data for a received reply: the channel, the raw bytes, the end-of-data rule used, and a
 * text form of the bytes that is built on first use.
 */
using System;
using System.Collections.Generic;

namespace SCADA.Comm {
	public class DataReceivedEventArg : EventArgs {
		private string _receiveMsg;

		public IComm Comm { get; set; }
		public List<byte> ReceivedData { get; set; }
		[Obsolete]
		public CommEndFlag EF { get; set; }
		public ResponseInfo ResponseInfo { get; set; }
		/// <summary>
		/// Converted once from ReceivedData on first read and cached; it stays null while
		/// ReceivedData is null, and later changes to ReceivedData are not reflected once the text
		/// is cached.
		/// </summary>
		public string ReceiveMsg {
			get {
				if (_receiveMsg == null) {
					if (ReceivedData != null) {
						_receiveMsg = ReceivedData.ListToString();
					}
				}
				return _receiveMsg;
			}
		}
	}
}
