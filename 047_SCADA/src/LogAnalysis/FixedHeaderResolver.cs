/*
 * Finds text that follows a fixed header on each line, using a lookbehind so the header is not
 * part of the match. Numerical data takes a whole signed number, and other types take exactly
 * length characters. For string results, the header can be put back in front of each value.
 */
using System;
using System.Collections.Generic;

namespace SCADA.LogAnalysis
{
    public class FixedHeaderResolver<T> : Resolver<T>
    {
        private string Header { get; set; }
        private bool ContainHeader { get; set; } = false;

        public FixedHeaderResolver(string parameterName, string header, int length, ResolverDataType dataType = ResolverDataType.VisibleChar,bool containHeader=false) : base(parameterName, dataType)
        {
            // The header is inserted as regex text, so its metacharacters act as pattern syntax.
            // Header "SN:" with length 5 gives "(?<=SN:)\S{5}", which turns "SN:AB123X" into
            // "AB123", or "SN:AB123" with containHeader. Numerical ignores length.
            if (dataType == ResolverDataType.Numerical)
            { Pattern = (@"(?<=" + header + ")" + ValueBody); }
            else
            { Pattern = string.Format(@"(?<={0}){1}{{{2}}}", header, ValueBody, length); }
            Header = header;
            ContainHeader = containHeader;
        }

        public override List<T> Resolve()
        {
            if (typeof(T) == typeof(string) && ContainHeader) 
            {
                var result = new List<T>();
                foreach (var item in base.Resolve())
                {
                    result.Add((T)Convert.ChangeType(Header + Convert.ChangeType(item, typeof(string)), typeof(T)));
                }

                return result;
            }
            else 
            { return base.Resolve(); }
          
        }
    }
}
