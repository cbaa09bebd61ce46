using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.IO.SLMP
{
	/// <summary>
	/// Member values equal the numeric base, so a cast to int yields the radix.
	/// </summary>
	public enum XYSystem
	{
		OCT = 8,
		HEX = 16
	}

	/// <summary>
	/// Format adresiranja  
	/// </summary>
	public enum XYAddressType
	{
		OCT = 8,
		HEX = 16
	}

	/// <summary>
	/// Format komunikacije 
	/// </summary>
	public enum SLMPFormat
	{
		/// <summary>
		/// BIN is 1 and ASCII is 2, so the default zero matches neither member.
		/// </summary>
		BIN = 1,
		ASCII = 2,
	}

}
