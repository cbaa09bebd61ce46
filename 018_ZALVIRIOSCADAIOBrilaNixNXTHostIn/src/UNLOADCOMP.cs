/*
 * A command type deriving from LOADCOMP under its own class name.
 */
namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal class UNLOADCOMP : LOADCOMP
    {

        public UNLOADCOMP() { }

        public UNLOADCOMP(string str) : base()
        {

        }

    }
}
