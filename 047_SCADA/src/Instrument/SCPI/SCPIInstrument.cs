/*
 * Declares an instrument type that adds nothing to BaseInstrument beyond its constructor.
 */
using Newtonsoft.Json;
using SCADA.Comm;
using System.ComponentModel.DataAnnotations;

namespace SCADA.Instrument.SCPI
{
    public class SCPIInstrument : BaseInstrument
    {
        /// <summary>
        /// Hands the channel and address straight to the base constructor.
        /// </summary>
        public SCPIInstrument(IComm comm, int addr) : base(comm, addr)
        {
        }
    }
}
