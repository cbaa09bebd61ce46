/*
 * Framing modes, PLC families for DVPConfig.PLCType, and area names. Enum.Parse matches these
 * names against RegArea.AreaName and DeviceModels strings, so their spelling must agree exactly.
 */
namespace ZALVIRIO.SCADA.IO.DVP
{
    /// <summary>
    /// 通信模式：ASCII、RTU、TCP
    /// </summary>
    public enum CommunicationModel
    {
        ASCII = 0x01,
        RTU = 0x02,
        TCP = 0x03
    }
    /// <summary>
    /// DVP系列PLC类型：AH500：中坜AH系列PLC；DVP：台达DVP系列PLC；AS300：台达AS系列PLC
    /// </summary>
    public enum DetalPLCTypes
    {
        AH500 = 0x01,
        DVP = 0x02,
        AS300 = 0x03
    }
    /// <summary>
    ///  DVP地址范围
    /// </summary>
    public enum DVPAddressType
    {
        M = 0x01, S = 0x02, X = 0x03, Y = 0x04, D = 0x05, C = 0x06, T = 0x07, TC = 0x08, CC = 0x09, D_Bit = 0x0A,
        SM = 0x0B, SR = 0x0C, E = 0x0D
    }
}
