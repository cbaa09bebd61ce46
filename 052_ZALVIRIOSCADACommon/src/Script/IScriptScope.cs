/*
 * Extends IScript<TSE> with TSC scopes held in a concurrent dictionary. Scopes can be created
 * empty or from a variable dictionary, found by path, and used to run expressions.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common.Script
{
    public interface IScriptScope<TSE, TSC> : IScript<TSE>
    {
       ConcurrentDictionary<string, TSC> Scopes { get; set; }
       object Execute(string expression, TSC scope);
       TR Execute<TR>(string expression, TSC scope);
       TSC CreateScope();
       TSC CreateScope(IDictionary<string, object> dictionary);
       TSC GetScope(string path);
    }
}
