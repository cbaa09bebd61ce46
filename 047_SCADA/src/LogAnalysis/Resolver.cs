/*
 * Extracts typed values from lines of text. The data type chosen at construction sets a character
 * or number regex fragment, and derived resolvers build Pattern from it. Resolve takes the first
 * match in each line of a line range, cut at StartIndex, and converts it to T. Body must be
 * assigned before resolving, and a type with no matching case keeps the default visible-character
 * fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.LogAnalysis
{
  public  class Resolver<T>
    {

        public string ParameterName { get; set; }
        protected string ValueBody { get; set; } = @"\S";
        public ResolverType ResolverType { get; set; } = ResolverType.FileContent;
        public int StartLine { get; set; } = -1;
        public int EndLine { get; set; } = -1;


        /// <summary>
        /// Only ValueBody is chosen here. Pattern stays unset until a derived constructor builds
        /// it.
        /// </summary>
        public Resolver(string parameterName, ResolverDataType dataType)
        {
            switch (dataType)
            {
                case ResolverDataType.AllChar: ValueBody = @"."; break;
                case ResolverDataType.VisibleChar: ValueBody = @"\S"; break;
                case ResolverDataType.NoVisibleChar: ValueBody = @"\s"; break;
                case ResolverDataType.Numerical: ValueBody = @"(\-|\+)?\d+(\.\d+)?"; break;
                case ResolverDataType.Number: ValueBody = @"\d"; break;
                case ResolverDataType.OnlyCharacter: ValueBody = @"[a-zA-Z]"; break;
                case ResolverDataType.CapitalLetter: ValueBody = @"[A-Z]"; break;
                case ResolverDataType.SmallLetter: ValueBody = @"[a-z]"; break;
            }
            ParameterName = parameterName;
        }

        /// <summary>
        /// 匹配的模式
        /// </summary>
        protected string Pattern { get; set; }
        /// <summary>
        /// 内容主体
        /// </summary>
        public string[] Body { get; set; }
        /// <summary>
        /// 起始索引
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// 解析
        /// </summary>
        public virtual List<T> Resolve()
        {
            var result = new List<T>();
            // -1 means "to the end"; the limit is taken from the current Body on each call.
            int endLine = EndLine == -1 ? Body.Length : EndLine;
            for (int i = Math.Max(0, StartLine); i < Math.Min(endLine, Body.Length); i++)
            {
                // Substring throws if StartIndex exceeds a line's length.
                string strl = Body[i].Substring(Math.Max(StartIndex, 0));
                if (Regex.IsMatch(strl, Pattern))
                {
                    // Only the first match per line is kept. Convert.ChangeType throws when the
                    // text does not fit T, such as "abc" for an int.
                    result.Add((T)Convert.ChangeType(Regex.Match(strl, Pattern).Value, typeof(T)));
                }
            }

            return result;
        }
        /// <summary>
        /// Runs the full scan and returns default(T) when nothing matches: null for string, 0 for
        /// int.
        /// </summary>
        public T ResolveFirst()
        {
            return Resolve().FirstOrDefault();
        }

        public T ResolveLast()
        {
            return Resolve().LastOrDefault();
        }
    }
}
