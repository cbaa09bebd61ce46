/*
 * Declares ReadResult, an empty class with only a parameterless constructor.
 */
namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Da
{
	public class ReadResult
	{
		public ReadResult()
		{
		}
	}
}
