/*
 * Delegate signatures for creating an instance, getting or setting a property on a target, and
 * invoking with an argument array.
 */
namespace ZALVIRIO.SCADA.Common.Helper
{
    public delegate object FastCreateInstanceHandler();
    public delegate object FastPropertyGetHandler(object target);
    public delegate void FastPropertySetHandler(object target, object parameter);
    public delegate object FastInvokeHandler(object target, object[] parameters);
}
