/*
 * Script engine as a base object. It evaluates expressions untyped or as TR, sets variables, and
 * sets or appends DLL search paths.
 */
using ZALVIRIO.SCADA.Common.Object;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Script
{
    public interface IScript : IBaseObject
    {
        object Execute(string expression);
        TR Execute<TR>(string expression);
        void SetSearchPaths(List<string> dllPaths);
        void AppentSearchPaths(List<string> dllPaths);
        void SetVariable(string key, object value);
    }

}
