using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.Helper
{
    public class NameRule : IRule
    {
        private NotNullRule _notNullRule = new NotNullRule();
        public bool IsValidValue(object value, out string outMsg)
        {
            outMsg = string.Empty;
            if (!_notNullRule.IsValidValue(value, out outMsg))
            {
                return false;
            }
            // A non-null value that is not a string passes without further checks.
            if (value is string str)
            {
                if (Regex.IsMatch(str, @"\s"))
                {
                    outMsg = "有空格";
                    return false;
                }
                // The digits-only check runs before the leading-digit check so the two cases
                // report different messages.
                if (Regex.IsMatch(str, @"^\d{1,}$"))
                {
                    outMsg = "全是数值";
                    return false;
                }
                // Hyphens and slashes are rejected even if the generic name check would allow
                // them.
                if (str.Contains("-") || str.Contains("/"))
                {
                    outMsg = "含有非法字符";
                    return false;
                }
                if (Regex.IsMatch(str, "^[0-9]"))
                {
                    outMsg = "以数字开头";
                    return false;
                }
                if (!NameValidationHelper.IsValidName(str))
                {
                    outMsg = "字符非法";
                    return false;
                }
            }
            return true;
        }
    }
}
