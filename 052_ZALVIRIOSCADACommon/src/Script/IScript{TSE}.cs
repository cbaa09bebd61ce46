/*
 * Adds engine creation to IScript: InitEngine returns a TSE by name, optionally with mapped
 * objects.
 */
using System.Collections.Generic;


namespace ZALVIRIO.SCADA.Common.Script
{
    public interface IScript<TSE>: IScript
    {
        TSE InitEngine(string engineName);
        TSE InitEngine(string engineName, IDictionary<string, object> mapObjects);
    }
}
