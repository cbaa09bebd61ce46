/*
 * Field, Tag and Time take values zero to two; Field is default(ColumnType).
 */
namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    public enum ColumnType
    {
        Field,
        Tag,
        Time,
    }
}
