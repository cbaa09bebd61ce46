/*
 * Measurement reply that adds a coil number to the shared time, result and error fields.
 */
using SCADA.Comm;

namespace SCADA.Instrument.OMKQN
{
    public class YG110AResultResponse : InstrumentResponsePara
    {
        public YG110AResultResponse(BaseInstrument instrument) : base(instrument)
        {

        }

        public int CoilNumber { get; set; }
    }
}
