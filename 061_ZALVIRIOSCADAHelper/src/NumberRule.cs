using System;

namespace ZALVIRIO.SCADA.Helper
{
    public class NumberRule : IRule
    {
        public bool IsValidValue(object value, out string outMsg)
        {
            outMsg = String.Empty;

            if (value == null)
            {
                outMsg = String.Format("非数字,值为空");
                return false;
            }
            double result = 0;
            // Uses the current culture, so exponents like "1e3" and thousands separators are
            // accepted.
            if (!double.TryParse(value.ToString(), out result))
            {
                outMsg = String.Format("非数字");
                return false;
            }
            return true;
        }
    }


}
