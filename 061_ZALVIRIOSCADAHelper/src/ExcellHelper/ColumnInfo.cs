/*
 * Holds the settings for one column mapped to a property. DisplayName falls back to PropertyName
 * in the constructors that take no display name. The column type defaults to object and DBNull is
 * allowed by default. The rule, IExcelConverter and construction parameters stay null unless set.
 * The constructors assign only names and type, so every other setting must be made through
 * properties after construction.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    public class ColumnInfo
    {
        public string DisplayName { get; set; }

        public string PropertyName { get; set; }

        public System.Type ColType { get; set; } = typeof(Object);

        public Boolean AllowDBNull { get; set; } = true;

        public IRule Rule { get; set; } = null;

        public IExcelConverter Converter { get; set; } = null;

        public object[] ModelConstructParameters { get; set; } = null;

        public ColumnInfo(string propertyName)
        {
            PropertyName = propertyName;
            DisplayName = propertyName;
        }
        public ColumnInfo(string propertyName, string displayName)
        {
            PropertyName = propertyName;
            DisplayName = displayName;
        }
        public ColumnInfo(string propertyName, System.Type colType)
        {
            PropertyName = propertyName;
            DisplayName = propertyName;
            ColType = colType;
        }
        public ColumnInfo(string propertyName, string displayName, System.Type colType)
        {
            PropertyName = propertyName;
            DisplayName = displayName;
            ColType = colType;
        }
    }
}
