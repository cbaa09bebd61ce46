using System;

namespace ZALVIRIO.SCADA.Helper
{
    public class NotNullRule : IRule
    {
        public bool IsValidValue(object value, out string outMsg)
        {
            outMsg = string.Empty;
            // Whitespace-only text counts as not empty.
            if (value == null || value == DBNull.Value|| String.IsNullOrEmpty(value?.ToString()))
            {
                outMsg = string.Format("值为空");
                return false;
            }
            return true;
        }
    }
}
