/*
 * Validates an IP address. The not-null check runs first and its message is returned on failure;
 * then the address check runs, and its failure message includes the value.
 */
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Helper
{
    public class IPRule : IRule
    {
        private NotNullRule notNullRule = new NotNullRule();
        public bool IsValidValue(object value, out string outMsg)
        {
            if (!notNullRule.IsValidValue(value, out outMsg))
            {
                return false;
            }

            if (!AddressIPUtil.IsValid(value))
            {
                outMsg = string.Format($"IP非法：{value}");
                return false;
            }

            return true;
        }
    }
}
