/*
 * Factory for TSS script sources built from a file or a string. Overloads optionally add an
 * encoding, a path and a TSC kind, so the shortest forms take only a file path or an expression.
 */
using System.Text;

namespace ZALVIRIO.SCADA.Common.Script
{
    public interface IScriptSource<TSS, TSC>
    {
        TSS CreateScriptSourceFromFile(string path, Encoding encoding,TSC kind);

        TSS CreateScriptSourceFromFile(string path, Encoding encoding);

        TSS CreateScriptSourceFromFile(string path);

        TSS CreateScriptSourceFromString(string code, string path, TSC kind);

        TSS CreateScriptSourceFromString(string expression, string path);

        TSS CreateScriptSourceFromString(string code, TSC kind);

        TSS CreateScriptSourceFromString(string expression);
    }
}
