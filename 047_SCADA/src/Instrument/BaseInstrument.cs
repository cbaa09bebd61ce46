/*
 * Base for request/response instruments. The constructor wires the communication's DataReceived
 * event to an overridable handler, and replies are published through ParaReceived. Requests encode
 * themselves to bytes, and responses keep a link to their instrument for error logging. The read,
 * start, stop and write methods default to null, false or default(T) until a derived instrument
 * overrides them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SCADA.Comm;
using SCADA.Drive;

namespace SCADA.Instrument
{
    public abstract class BaseInstrument: BaseDevice
    {

        protected bool IsDisposed = false;
        /// <summary>
        /// comm must not be null, since the handler is attached to it unconditionally. Derived
        /// classes receive raw replies by overriding Comm_DataReceived.
        /// </summary>
        public BaseInstrument(IComm comm, int address)
        {
            Comm = comm;
            DeviceAddress = address;
            comm.DataReceived += Comm_DataReceived;
        }
        protected virtual void Comm_DataReceived(object sender, DataReceivedEventArg e)
        {

        }
        /// <summary>
        /// 当收到响应时触发 
        /// </summary>
        public event EventHandler<InstrumentParaReceivedEventArgs> ParaReceived;
        /// <summary>
        /// 当读到返回结果触发
        /// </summary>
        protected virtual void OnParaReceived<T>(T parameter) where T:InstrumentResponsePara
        {
            // Wraps the typed response in the non-generic event args, so subscribers see it as
            // InstrumentResponsePara.
            ParaReceived?.Invoke(this, new InstrumentParaReceivedEventArgs { Response = parameter });
        }

        public virtual InstrumentResponsePara ReadParameter(InstrumentRequestPara para)
        {
            return null;
        }

        public virtual InstrumentResponsePara ReadResult(InstrumentRequestPara para)
        {
            return null;
        }
        public virtual TResponse ReadParameter<TResponse>()
        {
            return default(TResponse);
        }
        /// <summary>
        /// IsDisposed is set before base disposal, so derived code checking it sees the instrument
        /// as disposed from this point.
        /// </summary>
        public override void Dispose()
        {
            IsDisposed = true;
            base.Dispose();
        }
        public virtual bool Start(InstrumentRequestPara para)
        {
            return false;
        }
        public virtual  bool Stop(InstrumentRequestPara para)
        {
            return false;
        }
        public virtual  bool WritePara(InstrumentRequestPara para)
        {
            return false;
        }

        /// <summary>
        /// Reports success without sending anything to the device.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            return true;
        }
    }
    
    public class InstrumentParaReceivedEventArgs : EventArgs
    {
        public InstrumentResponsePara Response { get; set; }
    }
    public class InstrumentParaReceivedEventArgs<T> : EventArgs where T: InstrumentResponsePara
    {
        public T Response { get; set; }
    }

    /// <summary>
    /// 描述测量得请求
    /// </summary>
    public abstract class InstrumentRequestPara
    {

        /// <summary>
        /// 编码 
        /// </summary>
        public abstract List<byte> Encoding();
    }
    public abstract class InstrumentResponsePara:BaseNotifyPropertyChanged
    {
        private string _errorMsg;
        /// <summary>
        /// Set again by some derived constructors; ErrorMsg reads it, so it must stay non-null.
        /// </summary>
        public BaseInstrument Instrument { get; set; }
        public InstrumentResponsePara(BaseInstrument instrument)
        {
            Instrument = instrument;
        }
        public double TestTime { get; set; }
        /// <summary>
        /// 本次测量总体结果
        /// </summary>
        public MeasureResult Resutl { get; set; }
        public string ErrorMsg 
        { 
            get => _errorMsg;
            // Each assignment also prints a debug line naming the instrument, the response type
            // and the communication info. Instrument and its Comm must therefore be set before
            // ErrorMsg is assigned.
            set
            {
                _errorMsg = value;
                ScadaExtersion.PrintDebugLine($"[{Instrument}({GetType()})({Instrument.Comm.CommInfo})] {_errorMsg}"); ;
            } 
        }
    }
}
