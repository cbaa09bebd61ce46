/*
 * BaseHipot holds the settings shared by the AC, DC and IR modes, and each subclass fixes
 * HipotType in its constructor and adds its own mode-specific fields. HipotParameter groups one
 * object of each mode, as filled by an instrument's parameter read. HiPortResutl extends
 * SafetyResult with leakage current and insulation resistance.
 */
namespace SCADA.Instrument.InstrumentType.Safety
{
    public abstract class BaseHipot:InstrumentResponsePara
    {
        /// <summary>
        /// Only passes the owning instrument on to InstrumentResponsePara; HipotType is left for
        /// the subclasses to set.
        /// </summary>
        public BaseHipot(BaseInstrument instrument) : base(instrument) { }

        public HipotTypes HipotType { get; set; }

        public double Voltage { get; set; }

        public double Current { get; set; }

        public double UpperCurrent { get; set; }

        public double LowCurrent { get; set; }


        public double RaiseTime { get; set; }

        public double FallTime { get; set; }

        public double ARCCurrent { get; set; }
    }

    public class HiPortResutl : SafetyResult
    {
        public HiPortResutl(BaseInstrument instrument) : base(instrument)
        {
        }

        public HipotTypes HipotType { get; set; }
        public double LeakageCurrent { get; set; }

        public double InsulationResistance { get; set; }
    }

    public class HipotAC:BaseHipot
    {
        public HipotAC(BaseInstrument instrument) : base(instrument)
        {
            // Setting the type here means callers never need to assign it on an AC object.
            this.HipotType = HipotTypes.AC;
        }

        public double Frequence { get; set; }

    }

    public class HipotDC: BaseHipot
    {
        public HipotDC(BaseInstrument instrument) : base(instrument)
        {
            this.HipotType = HipotTypes.DC;
        }


        public double WaitTime { get; set; }


    }

    public class HipotIR : BaseHipot
    {
        public HipotIR(BaseInstrument instrument) : base(instrument)
        {
            this.HipotType = HipotTypes.IR;
        }

        /// <summary>
        /// IR adds resistance limits alongside the inherited current limits.
        /// </summary>
        public double UpperResistance { get; set; }

        public double LowerResistance { get; set; }
    }

    public class HipotParameter: InstrumentResponsePara
    {
        public HipotParameter(BaseInstrument instrument) : base(instrument)
        {
        }

        /// <summary>
        /// Each mode is a separate object that must be assigned; the constructor leaves all three
        /// null.
        /// </summary>
        public HipotAC HipotAC { get; set; }

        public HipotDC HipotDC { get; set; }

        public HipotIR HipotIR { get; set; }

    }
}
