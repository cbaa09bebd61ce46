/*
 * Accepts null as valid and otherwise applies the number check, passing its message through. An
 * empty string or DBNull still fails, because neither parses as a number.
 */
namespace ZALVIRIO.SCADA.Helper
{
    public class AllowNullNumberRule : IRule
    {
        private NumberRule _numberRule = new NumberRule();
        public bool IsValidValue(object value, out string outMsg)
        {
            outMsg = string.Empty;
            if (value == null)
            {
                return true;
            }

            if (!_numberRule.IsValidValue(value, out outMsg))
            {
                return false;
            }

            return true;
        }
    }
}
