/*
 * Builds the fixed PRO poll frame, which is the same bytes on every call and ends in CR LF.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;

namespace SCADA.Instrument.JISC
{
    public class PRORequest : InstrumentRequestPara
    {
        public override List<byte> Encoding()
        {
            return new List<byte> { 0x30, 0x31, 0x52, 0x45, 0x46, 0x44, 0x0D, 0x0A };
        }       
    }  
}
