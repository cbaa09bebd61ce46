/*
 * STR, BOOL, INT and FLOAT take values zero to three; STR is the default.
 */
namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    public enum InfluxdbDataType
    {
        STR,
        BOOL,
        INT,
        FLOAT
    }
}
