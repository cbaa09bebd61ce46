/*
 * Turns text arriving from a scanner connection into three listen registers (barcode, running
 * index and time stamp) and a BarCodeReceived event. The constructor registers the three entries
 * and subscribes to the IComm's DataReceived and ConnectStateChanged events. Each message then
 * flows through OnDataReceived, which stores LastBarcode, raises the event and increments the
 * index. In simulated mode, a write to the Barcode register is fed into that same path.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Threading;
using System.ComponentModel;

namespace SCADA.BarcodeReader
{
    [Company("扫码枪(BarcodeScanner)")]
    [DisplayName("普通读码枪")]
    [Description("此协议支持普通读码枪,一般以LR(0x0A)或者是 CR(0x0D)、LR(0x0A) 结尾")]
    public class BarcodeReader : VirtualDevice
    {
        const string BARCODE_NAME = "Barcode";
        const string BARCODE_INDEX = "Index";
        const string BARCODE_TIME = "DateTime";
        private string _lastBarcode;
        /// <summary>
        /// Setting the barcode also writes it to the Barcode register and stamps the DateTime
        /// register with the local time of the set, as year-month-day hour:minute:second;
        /// LastReceiveTime is not touched.
        /// </summary>
        public string LastBarcode
        {
            get => _lastBarcode;
            set
            {
                _lastBarcode = value;
                ListenReg[BARCODE_NAME].StringValue = value;
                ListenReg[BARCODE_TIME].StringValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public string LastReceiveTime { get; set; }
        public event EventHandler<BarcodeReceivedEventArgs> BarCodeReceived;
        /// <summary>
        /// Passes straight through to the connection's list; reads give null and writes are dropped
        /// while Comm is null.
        /// </summary>
        public List<ResponseInfo> ResponseInfos
        {
            get => Comm?.ResponseInfos;
            set
            {
                if (Comm != null)
                {
                    Comm.ResponseInfos = value;
                }
            }
        }
        public BarcodeReader(IComm comm, int address)
        {
            Comm = comm;
            DeviceAddress = address;
            // The three registers are writable only in simulated mode, and Simulated is read once
            // here, so the flags keep the value it had at construction.
            ListenReg.Add(BARCODE_NAME, new RegInfo() { RegName = BARCODE_NAME, Protocol = this, Comment = new RegAnnotation() { RegName = BARCODE_NAME, ViewType = RegViewType.String, Annotation = "条码", IsReadOnly = !Simulated } });
            ListenReg.Add(BARCODE_INDEX, new RegInfo() { RegName = BARCODE_INDEX, Protocol = this, Comment = new RegAnnotation() { RegName = BARCODE_INDEX, ViewType = RegViewType.Int32, Annotation = "序号", IsReadOnly = !Simulated } });
            ListenReg.Add(BARCODE_TIME, new RegInfo() { RegName = BARCODE_TIME, Protocol = this, Comment = new RegAnnotation() { RegName = BARCODE_TIME, ViewType = RegViewType.String, Annotation = "时间", IsReadOnly = !Simulated } });
            if (Comm != null)
            {
                ConnectState = comm.ConnectState;
                comm.DataReceived += OnDataReceived;
                comm.ConnectStateChanged += OnConnectStateChanged;
            }
        }

        public BarcodeReader(IComm comm, string address) : this(comm, int.Parse(address))
        {
        }

        protected virtual void OnConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            ConnectState = e.ConnectState;
        }

        int barcodeIndex = 0;
        /// <summary>
        /// The event is raised before the index moves, so handlers reading the Index register see
        /// the previous count. Interlocked keeps the count exact if messages arrive on several
        /// threads, and the first barcode sets it to 1.
        /// </summary>
        protected virtual void OnDataReceived(object sender, DataReceivedEventArg e)
        {
            LastBarcode = e.ReceiveMsg;
            OnBarcodeReceived(this, new BarcodeReceivedEventArgs() { TimeStamp = DateTime.Now, Barcode = LastBarcode, OriginalData = e.ReceivedData.ToList(), ResponseInfo = e.ResponseInfo });
            ListenReg[BARCODE_INDEX].Int32 = Interlocked.Increment(ref barcodeIndex);
        }

        protected virtual void OnBarcodeReceived(object sender, BarcodeReceivedEventArgs e)
        {
            BarCodeReceived?.Invoke(this, e);
        }

        public override void Dispose()
        {
            Comm?.Dispose();
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return true;
        }

        public override ExecuteResult<bool> WriteObject(string regName, Encoding encoding, params object[] objs)
        {
            if (regName == BARCODE_NAME)
            {
                if (Simulated)
                {
                    // Builds an event argument from the encoded text of the first object and
                    // passes it through OnDataReceived with a null sender, the same path scanner
                    // data takes.
                    OnDataReceived(null, new DataReceivedEventArg() { ReceivedData = encoding.GetBytes(string.Format("{0}", objs[0])).ToList() });
                    return true;
                }
            }
            return true;
        }
    }
}
