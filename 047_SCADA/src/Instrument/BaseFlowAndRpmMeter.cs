/*
 * Holds six meter readings (supply frequency, speed, rotor frequency, slip ratio, flow and flow
 * frequency) as change-notifying properties. The constructor registers one listened register per
 * reading, so derived scanning classes can copy each parsed value into its register by key. Each
 * setter raises a notification only when the new value differs from the stored one, so repeated
 * identical readings stay silent. Writing to the device is not supported.
 */
using SCADA.Comm;
using SCADA.Drive;
using System;

namespace SCADA.Instrument
{
    /// <summary>
    /// 描述三佳流量转速测量仪
    /// </summary>
    public abstract class BaseFlowAndRpmMeter : BaseDevice
    {
        /// <summary>
        /// The property is spelled Frequncy, but its register key in the constructor is Frequency,
        /// so notifications and register lookups use different names.
        /// </summary>
        private double _Frequncy;
        public double Frequncy
        {
            get { return _Frequncy; }
            set
            {
                // Exact double comparison: since NaN never equals itself, assigning NaN raises a
                // notification on every set.
                if (value != _Frequncy)
                {
                    _Frequncy = value;
                    OnPropertyChanged("Frequncy");
                }
            }
        }

        private double _Rpm;
        public double Rpm
        {
            get { return _Rpm; }
            set
            {
                if ( value != _Rpm)
                {
                    _Rpm = value;
                    OnPropertyChanged("Rpm");
                }
            }
        }

        private double _RotorFrequency;
        /// <summary>
        /// 转子频率
        /// </summary>
        public double RotorFrequency
        {
            get { return _RotorFrequency; }
            set
            {
                if (value != _RotorFrequency)
                {
                    _RotorFrequency = value;
                    OnPropertyChanged("RotorFrequency");
                }
            }
        }

        private double _SlipRatio;
        /// <summary>
        /// 转差率
        /// </summary>
        public double SlipRatio
        {
            get { return _SlipRatio; }
            set
            {
                if (value != _SlipRatio)
                {
                    _SlipRatio = value;
                    OnPropertyChanged("SlipRatio");
                }
            }
        }

        private double _Flow;
        /// <summary>
        /// 流量
        /// </summary>
        public double Flow
        {
            get { return _Flow; }
            set
            {
                if (value != _Flow)
                {
                    _Flow = value;
                    OnPropertyChanged("Flow");
                }
            }
        }

        private double _FlowFrequency;
        /// <summary>
        /// 流量频率 
        /// </summary>
        public double FlowFrequency
        {
            get { return _FlowFrequency; }
            set
            {
                if (value != _FlowFrequency)
                {
                    _FlowFrequency = value;
                    OnPropertyChanged("FlowFrequency");
                }
            }
        }


        /// <summary>
        /// These register keys are the ones FlowAndRpmMetter.OnScan indexes into. Renaming a key
        /// here breaks those lookups at run time, not at compile time.
        /// </summary>
        protected BaseFlowAndRpmMeter(IComm comm, int addr)
        {
            Comm = comm;
            DeviceAddress = addr;
            ListenReg.Add("Frequency",new RegInfo { RegName="Frequency", Comment=new RegAnnotation { ViewType=RegViewType.Double , Annotation= "电源频率"  } });
            ListenReg.Add("Rpm", new RegInfo { RegName = "Rpm", Comment = new RegAnnotation { ViewType = RegViewType.Double, Annotation = "转速" } });
            ListenReg.Add("RotorFrequency", new RegInfo { RegName = "RotorFrequency", Comment = new RegAnnotation { ViewType = RegViewType.Double, Annotation = "转子频率" } });
            ListenReg.Add("SlipRatio", new RegInfo { RegName = "SlipRatio", Comment = new RegAnnotation { ViewType = RegViewType.Double, Annotation = "转差率" } });
            ListenReg.Add("Flow", new RegInfo { RegName = "Flow", Comment = new RegAnnotation { ViewType = RegViewType.Double, Annotation = "流量(立方米/小时)" } });
            ListenReg.Add("FlowFrequency", new RegInfo { RegName = "FlowFrequency", Comment = new RegAnnotation { ViewType = RegViewType.Double, Annotation = "流量频率" } });
        }

        /// <summary>
        /// Returns null rather than a result object, so callers must handle a null result for any
        /// write attempt.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            //不需要实现写数据功能
            return null;
        }
    }
}
