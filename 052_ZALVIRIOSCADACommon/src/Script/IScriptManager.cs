/*
 * Startable script service that evaluates expressions against a given project, untyped or as TR.
 */
namespace ZALVIRIO.SCADA.Common.Script
{
    public interface IScriptManager
    {
        void Start();
        void Stop();
        object Execute(string expression, IProject project);
        TR Execute<TR>(string expression, IProject project);
    }
}
