/*
 * Reads one value from a fixed line, column and width of the text: Len characters starting at
 * StartIndex on line Line. The value is converted to T when the cut text matches a pattern of
 * exactly Len characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.LogAnalysis
{
    public class FixedLocationReslover<T> : Resolver<T>
    {
        int Len { get; set; }
        int Line { get; set; }
        

        /// <summary>
        /// AllChar means any Len characters are accepted, e.g. len 3 gives .{3}.
        /// </summary>
        public FixedLocationReslover(string parameterName, int len,  int line=-1,int startIndex=0) : base(parameterName,ResolverDataType.AllChar)
        {
            Pattern = string.Format(@"{0}{{{1}}}", ValueBody, len);
            Len = len;
            Line = line;
            StartIndex = startIndex;
        }

        public override List<T> Resolve()
        {
            // Only the upper end of Line is checked here. StartLine and EndLine play no part in
            // this resolver.
            if (Body.Length <= Line)
            {
                throw new IndexOutOfRangeException("指定行超出范围");
            }
            var result = new List<T>();
            // Substring throws if the line is shorter than StartIndex plus Len. With "ABC12345",
            // StartIndex 3 and Len 5, it yields "12345", which an int resolver returns as 12345.
            string strl = Body[Line].Substring(Math.Max(StartIndex, 0),Len);
            if (Regex.IsMatch(strl, Pattern))
            {
                result.Add((T)Convert.ChangeType(Regex.Match(strl, Pattern).Value, typeof(T)));
            }
            return result;
        }
    }
}
