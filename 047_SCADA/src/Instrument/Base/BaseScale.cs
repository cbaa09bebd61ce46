/*
 * Base class for scale drivers that registers six listen registers: gross weight, net weight,
 * state, mode, data and unit. Each register is keyed by the same string as its RegName. Derived
 * classes fill these registers and call OnDataReceived to raise DataReceived for subscribers.
 */
using System;
using System.IO.Ports;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive;

namespace SCADA.Instrument.Base
{
    public abstract class BaseScale:BaseDevice
    {
        /// <summary>
        /// Derived classes look registers up by these exact keys, so renaming one here breaks every
        /// lookup of it.
        /// </summary>
        public BaseScale(IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;

            ListenReg.Add("GrossWeight", new Drive.RegInfo()
            {
                RegName = "GrossWeight",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Annotation = "毛重" }
            });

            ListenReg.Add("NetWeight", new Drive.RegInfo()
            {
                RegName = "NetWeight",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Annotation = "净重" }
            });

            ListenReg.Add("State", new Drive.RegInfo()
            {
                RegName = "State",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Annotation = "状态" }
            });

            ListenReg.Add("Model", new Drive.RegInfo()
            {
                RegName = "Model",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Annotation = "模式" }
            });

            ListenReg.Add("Data", new Drive.RegInfo()
            {
                RegName = "Data",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.Float, Annotation = "数据" }
            });

            ListenReg.Add("Unit", new Drive.RegInfo()
            {
                RegName = "Unit",
                Comment = new Drive.RegAnnotation() { ViewType = Drive.RegViewType.String, Annotation = "单位" }
            });
        }

        /// <summary>
        /// The address string must be a decimal integer: "2" gives 2, while Int32.Parse throws on
        /// text such as "A2".
        /// </summary>
        public BaseScale(IComm comm, string addr):this(comm, Int32.Parse(addr)) { }

        public event EventHandler<EventArgs> DataReceived;

        protected void OnDataReceived()
        {
            // Raised with empty EventArgs; nothing happens when there are no subscribers.
            DataReceived?.Invoke(this, new EventArgs());
        }

        private void Comm_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
        {
            this.ConnectState = e.ConnectState;
        }

        /// <summary>
        /// Accepts every write without sending anything and reports success.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return true;
        }

    }
}
