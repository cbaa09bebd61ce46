/*
 * Translates the program's data type names into the column type keywords used in table
 * definitions, with one static method and no state.
 */
using System;
using System.Buffers;

namespace ZALVIRIO.SCADA.TDengine
{
    public class TDengineHelper
    {
        /// <summary>
        /// Matching is exact and case-sensitive, and any unlisted name returns null. String and
        /// JSON both become BINARY with the length inserted, e.g. ("String", 64) gives
        /// "BINARY(64)", while a null length formats as "BINARY()".
        /// </summary>
        public static string getColumnType(string type, int? length)
        {
            string dataType = null;
            switch (type)
            {
                case "String":
                case "JSON":
                    dataType = string.Format("BINARY({0})", length);
                    break;
                case "Integer":
                    dataType = "INT";
                    break;
                case "Long":
                    dataType = "BIGINT";
                    break;
                case "Float":
                    dataType = "FLOAT";
                    break;
                case "Double":
                    dataType = "DOUBLE";
                    break;
                case "Boolean":
                    dataType = "BOOL";
                    break;
                case "DateTime":
                case "Date":
                    dataType = "TIMESTAMP";
                    break;

                default:
                    return null;
            }
            return dataType;
        }
        
    }
}
