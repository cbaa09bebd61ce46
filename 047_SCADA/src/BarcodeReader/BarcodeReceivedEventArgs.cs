/*
 * Carries one scan to BarCodeReceived handlers: time, decoded text, raw bytes and ResponseInfo,
 * which BarcodeReader fills; DeviceId and User are left unset there.
 */
using System;
using System.Collections.Generic;
using SCADA.Comm;

namespace SCADA.BarcodeReader
{
    public class BarcodeReceivedEventArgs : EventArgs
    {
        public DateTime TimeStamp { get; set; }
        public string Barcode { get; set; }
        public List<byte> OriginalData { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string User { get; set; }
        public ResponseInfo ResponseInfo { get; set; }
    }
}
