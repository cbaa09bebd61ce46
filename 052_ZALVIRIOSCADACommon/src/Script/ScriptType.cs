/*
 * Script categories, ranging from object and command scripts to repository property scripts.
 */
namespace ZALVIRIO.SCADA.Common.Script
{
    public enum ScriptType
    {
        Object,
        Command
        ,Method,
        Field,
        Fun,
        All,
        RepositoryPropertyScript
    }
}
