/*
 * Accepts a value whose string form parses as an int, after the not-null check. For example, "42"
 * passes, while "4.2" or a number beyond the int range fails.
 */
namespace ZALVIRIO.SCADA.Helper
{
    public class IntRule : IRule
    {
        private NotNullRule notNullRule = new NotNullRule();
        public bool IsValidValue(object value, out string outMsg)
        {
            if (!notNullRule.IsValidValue(value, out outMsg))
            {
                return false;
            }

            if (!int.TryParse(value.ToString(), out int outValue))
            {
                outMsg = string.Format("值非Int型");
                return false;
            }
            return true;
        }
    }
}
