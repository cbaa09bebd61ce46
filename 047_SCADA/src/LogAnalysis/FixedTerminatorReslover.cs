/*
 * Finds text that comes right before a fixed terminator on each line, using a lookahead so the
 * terminator is not part of the match. Numerical data takes a whole signed number, and other types
 * take exactly length characters. For string results, the terminator can be appended back.
 */
using System;
using System.Collections.Generic;

namespace SCADA.LogAnalysis
{
    /// <summary>
    /// 此解析器，解析后面是固定结尾字符的内容
    /// </summary>
    public  class FixedTerminatorReslover<T>:Resolver<T>
    {
  
        private string Terminator { get; set; }
        private bool ContainTerminator { get; set; } = false;

        public FixedTerminatorReslover(string parameterName, string terminator, int length, ResolverDataType dataType = ResolverDataType.VisibleChar, bool containTerminator=false) : base(parameterName, dataType) {
            // The terminator is inserted as regex text. Terminator "#" with length 3 gives
            // "\S{3}(?=#)", so "ab12#" yields "b12", the first three-character run followed by
            // "#".
            if (dataType == ResolverDataType.Numerical)
            { Pattern = ValueBody + @"(?=" + terminator + ")"; }
            else
            { Pattern = string.Format(ValueBody + @"{{{0}}}(?={1})", length, terminator); }

            Terminator = terminator;
            ContainTerminator = containTerminator;
        }
        public override List<T> Resolve()
        {
            if (typeof(T) == typeof(string) && ContainTerminator)
            {

                var result = new List<T>();
                foreach (var item in base.Resolve())
                {
                    // Applies only when T is string; for other types containTerminator has no
                    // effect. "b12" becomes "b12#".
                    result.Add((T)Convert.ChangeType(Convert.ChangeType(item, typeof(string))?.ToString() + Terminator, typeof(T)));
                }

                return result;
            }
            else
            { return base.Resolve(); }

        }
    }
}
