/*
 * Response type for the PM9805 that carries only the shared fields and its instrument link.
 */
namespace SCADA.Instrument.MAPUI
{
    /// <summary>
    /// 描述PM9805发送的应答数据
    /// </summary>
    public class PM9805Response : InstrumentResponsePara
    {
        public PM9805Response(BaseInstrument instrument) : base(instrument)
        {
            Instrument = instrument;
        }
    }
}
