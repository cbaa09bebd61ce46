namespace SCADA.Drive.Delta
{
    /// <summary>
    /// 台达PLC系列; selects the address shift table of DVPAddress.
    /// </summary>
    public enum DVPTypes
    {
        DVPEX2,
        AH500,
    }

    /// <summary>
    /// 台达DVP地址区 (the same members and values as 023's DVPAddressType).
    /// </summary>
    public enum DVPAddressType
    {
        M = 0x01, S = 0x02, X = 0x03, Y = 0x04, D = 0x05, C = 0x06, T = 0x07, TC = 0x08, CC = 0x09, D_Bit = 0x0A,
        SM = 0x0B, SR = 0x0C, E = 0x0D
    }
}
