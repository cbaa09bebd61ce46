/*
 * Declares a validation check reporting whether a value passes and, if not, why.
 */
namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 规则接口
    /// </summary>
    public interface IRule
    {
        bool IsValidValue(object value, out string outMsg);
    }
}
