/*
 * Holds one value read through a referenced property, with its row and column index and the value
 * of its row.
 */
namespace ZALVIRIO.SCADA.Common.Reference
{
    public class RefValue
    {
        public RefProperty RefProperty { get; set; }

        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        public string Value { get; set; }

        public string RowValue { get; set; }
    }
}
