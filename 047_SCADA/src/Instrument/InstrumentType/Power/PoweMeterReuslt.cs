/*
 * Holds one power-meter reading as a set of double properties that raise change notifications.
 * Each setter stores the value and calls OnPropertyChanged with the property name only when the
 * new value differs. Repeated identical readings therefore produce no events.
 */
namespace SCADA.Instrument.InstrumentType.Power
{
    public class PoweMeterReuslt: InstrumentResponsePara
    {
        private double _Voltage;
        private double _Current;
        private double _Frequency;
        private double _Phase;
        private double _ActivePower;
        private double _ReactivePower;
        private double _Power;
        
        private double _PoweFactor;

        /// <summary>
        /// Because NaN != NaN is true, assigning NaN raises the event on every assignment, while
        /// assigning 0 to a fresh object raises nothing, since the fields start at 0.
        /// </summary>
        public double Voltage { get => _Voltage; set { if (value != this._Voltage) { this._Voltage = value; this.OnPropertyChanged("Voltage"); } } }
        public double Current { get => _Current; set { if (value != this._Current) { this._Current = value; this.OnPropertyChanged("Current"); } } }
        public double Frequency { get => _Frequency; set { if (value != this._Frequency) { this._Frequency = value; this.OnPropertyChanged("Frequency"); } } }
        public double Phase { get => _Phase; set { if (value != this._Phase) { this._Phase = value; this.OnPropertyChanged("Phase"); } } }
        public double ActivePower { get => _ActivePower; set { if (value != this._ActivePower) { this._ActivePower = value; this.OnPropertyChanged("ActivePower"); } } }
        public double ReactivePower { get => _ReactivePower; set { if (value != this._ReactivePower) { this._ReactivePower = value; this.OnPropertyChanged("ReactivePower"); } } }
        public double Power { get => _Power; set { if (value != this._Power) { this._Power = value; this.OnPropertyChanged("Power"); } } }

        /// <summary>
        /// The notified name is the literal "PoweFactor", matching the property as spelled, so
        /// bindings must use that spelling.
        /// </summary>
        public double PoweFactor { get => _PoweFactor; set { if (value != this._PoweFactor) { this._PoweFactor = value; this.OnPropertyChanged("PoweFactor"); } } }

        public PoweMeterReuslt(BaseInstrument instrument) : base(instrument)
        {
        }
    }
}
