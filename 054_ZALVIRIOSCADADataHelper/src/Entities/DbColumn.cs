using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    /// <summary>
    /// Applies only to properties, at most once each since AllowMultiple defaults to false.
    /// Inherited lets lookups that ask for inherited attributes find it on overriding properties.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, Inherited = true)]
    public class DbColumn : System.Attribute
    {
        #region Fields
        /// <summary>
        /// Column name in database
        /// </summary>
        private string _columnName;

        /// <summary>
        /// Ignore column when reading or adding new row
        /// </summary>
        private bool _isIgnore;

        /// <summary>
        /// Is primary key
        /// </summary>
        private bool _isPrimaryKey;

        /// <summary>
        /// We only insert this column (if null it will be removed from insert)
        /// </summary>
        private bool _isOnlyInsertIgnore;

        private string columnDescription;

        /// <summary>
        /// Nullable so an unset type stays distinct from ColumnDataType.String, the enum's zero
        /// value.
        /// </summary>
        private ColumnDataType? _columnDataType;

        /// <summary>
        /// Is index column
        /// </summary>
        private bool _IsIndex;

        /// <summary>
        /// Is nullable column.
        /// </summary>
        private bool _IsNullable;

        /// <summary>
        /// Length size column in database
        /// </summary>
        private int _Length;

        /// <summary>
        /// Old column name
        /// </summary>
        private string _OldColumnName;

        /// <summary>
        /// Is identity
        /// </summary>
        private bool _IsIdentity;

        #endregion Fields

        /// <summary>
        /// Column name in database
        /// </summary>
        public string ColumnName {
            // Every property wraps its field with no validation, so null names or a negative
            // Length are stored as given.
            get { return _columnName; }
            set { _columnName = value; }
        }

        /// <summary>
        /// Ignore column when reading or adding new row
        /// </summary>
        public bool IsIgnore {
            get { return _isIgnore; }
            set { _isIgnore = value; }
        }

        /// <summary>
        /// Is primary key
        /// </summary>
        public bool IsPrimaryKey {
            get { return _isPrimaryKey; }
            set { _isPrimaryKey = value; }
        }

        /// <summary>
        /// We only insert this column
        /// </summary>
        public bool IsOnlyInsertIgnore {
            get { return _isOnlyInsertIgnore; }
            set { _isOnlyInsertIgnore = value; }
        }

        public string ColumnDescription {
            get { return columnDescription; }
            set { columnDescription = value; }
        }

        public ColumnDataType? ColumnDataType {
            get { return _columnDataType; }
            set { _columnDataType = value; }
        }

        /// <summary>
        /// Is index column
        /// </summary>
        public bool IsIndex {
            get { return _IsIndex; }
            set { _IsIndex = value; }
        }

        /// <summary>
        /// Is nullable column.
        /// </summary>
        public bool IsNullable {
            get { return _IsNullable; }
            set { _IsNullable = value; }
        }

        /// <summary>
        /// Length size column in database
        /// </summary>
        public int Length {
            // Zero when the attribute does not set it.
            get { return _Length; }
            set { _Length = value; }
        }

        /// <summary>
        /// Old column name
        /// </summary>
        public string OldColumnName {
            // Null unless set; nothing here compares it with ColumnName.
            get { return _OldColumnName; }
            set { _OldColumnName = value; }
        }

        /// <summary>
        /// Is identity
        /// </summary>
        public bool IsIdentity {
            get { return _IsIdentity; }
            set { _IsIdentity = value; }
        }
    }
}
