/*
 * Measurement reply whose extra payload is a waveform held as a list of drawing points. The list
 * stays null until a caller assigns it.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.Collections.Generic;
using System.Drawing;

namespace SCADA.Instrument.OMKQN
{
    /// <summary>
    /// 描述YG211S的测量结果
    /// </summary>
    public class YG211SResultResponse : InstrumentResponsePara
    {
        public YG211SResultResponse(BaseInstrument instrument) : base(instrument)
        {

        }
        /// <summary>
        /// 波形数据
        /// </summary>
        public List<Point> Wave { get; set; }
    }
}
