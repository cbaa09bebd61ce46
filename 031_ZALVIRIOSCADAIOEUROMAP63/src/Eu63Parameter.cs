/*
 * Represents one parameter description and its latest value, built from a comma-separated line by
 * Create. Each setter stores only a value that differs from the current one. Create fills the
 * seven fields name, type, integer digits, fractional digits, write permission, unit and
 * description. Value and DateTime are left for other code to set.
 */
using System;
namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    public class Eu63Parameter
    {
        #region "Property"

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                }
            }
        }
        private string _Type;
        public string Type
        {
            get { return _Type; }
            set
            {
                if (value != _Type)
                {
                    _Type = value;
                }
            }
        }
        private int _IntergerDigits;
        public int IntergerDigits
        {
            get { return _IntergerDigits; }
            set
            {
                if (value != _IntergerDigits)
                {
                    _IntergerDigits = value;
                }
            }
        }
        private int _FractionalDigits;
        public int FractionalDigits
        {
            get { return _FractionalDigits; }
            set
            {
                if (value != _FractionalDigits)
                {
                    _FractionalDigits = value;
                }
            }
        }
        private string _WritePermission;
        public string WritePermission
        {
            get { return _WritePermission; }
            set
            {
                if (value != _WritePermission)
                {
                    _WritePermission = value;
                }
            }
        }
        private string _Unit;
        public string Unit
        {
            get { return _Unit; }
            set
            {
                if (value != _Unit)
                {
                    _Unit = value;
                }
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value != _Description)
                {
                    _Description = value;
                }
            }
        }
        private string _Value;
        public string Value
        {
            get { return _Value; }
            set
            {
                if (value != _Value)
                {
                    _Value = value;
                }
            }
        }
        private DateTime _DateTime;
        public DateTime DateTime
        {
            get { return _DateTime; }
            set
            {
                if (value != _DateTime)
                {
                    _DateTime = value;
                }
            }
        }
        #endregion
        /// <summary>
        /// A null str throws NullReferenceException from the first Replace, and the catch passes it
        /// on.
        /// </summary>
        public static Eu63Parameter Create(string str)
        {
            try
            {
                // NUL characters are removed first, so they do not end up inside any field.
                str = str.Replace("\0", "");
                // Stands in for commas inside square brackets during the split and is turned back
                // into commas afterwards. Input that already contains this sequence also comes out
                // with commas.
                string keyReplace = "\n.\n";
                // A comma is replaced only when it has a '[' before it and a ']' after it, with no
                // other bracket in between. So A,INT[1,5],3,0,R,"mm","x" splits into seven fields
                // with INT[1,5] kept whole. Commas inside quotes are still split on.
                string[] values = System.Text.RegularExpressions.Regex.Split(System.Text.RegularExpressions.Regex.Replace(str, @"(?<=\[[^\[\]]{1,}),(?=[^\[\]]{1,}\])", keyReplace), @",");

                // Any other field count, including a line whose quoted text holds a comma, makes
                // Create return null.
                if (values.Length == 7)
                {
                    Eu63Parameter parameter = new Eu63Parameter();
                    parameter.Name = values[0].Replace(keyReplace, ",");
                    parameter.Type = values[1].Replace(keyReplace, ",");
                    // A blank digit field leaves the count at 0. A non-numeric one makes
                    // Int32.Parse throw FormatException, which the catch passes on.
                    if (!string.IsNullOrEmpty(values[2].Trim()))
                        parameter.IntergerDigits = Int32.Parse(values[2].Trim().Replace(keyReplace, ","));
                    if (!string.IsNullOrEmpty(values[3].Trim()))
                        parameter.FractionalDigits = Int32.Parse(values[3].Trim().Replace(keyReplace, ","));
                    parameter.WritePermission = values[4].Replace(keyReplace, ",");
                    // Unit and description lose all double quotes, while the other text fields
                    // keep quotes and surrounding spaces.
                    parameter.Unit = values[5].Replace(keyReplace, ",").Replace("\"", "");
                    parameter.Description = values[6].Replace(keyReplace, ",").Replace("\"", "");
                    return parameter;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }
    }
}
