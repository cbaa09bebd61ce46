/*
 * Common base for safety-test results, carrying DC voltage and current, power, frequency, power
 * factor and phase as plain auto-properties with no change notification.
 */
namespace SCADA.Instrument.InstrumentType.Safety
{
    public class SafetyResult:InstrumentResponsePara
    {
        public SafetyResult(BaseInstrument instrument) : base(instrument)
        {
        }

       

        public double DCVoltage { get; set; }
        public double DCCurrent { get; set; }
        public double Power { get; set; }
        public double Frequence { get; set; }
        public double PowerFactor { get; set; }
        public double Phase { get; set; }
    }

    
}
