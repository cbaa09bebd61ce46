/*
 * Carries the number of bytes one serial read appended to the receive buffer.
 */
namespace SCADA.Comm
{
    public class DataArrived
    {
        public int ArrivedDataCount { get; set; }
    }
}
