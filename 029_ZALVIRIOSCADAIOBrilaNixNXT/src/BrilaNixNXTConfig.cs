/*
 * Builds the ClassType string from this type's full name plus its assembly's manifest module name;
 * assigning ClassType has no effect.
 */
using ZALVIRIO.SCADA.IO.SMT;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXT
{
    public class BrilaNixNXTConfig : SMTConfig
    {
        public override string ClassType
        {
            get
            {
                var type = typeof(BrilaNixNXTConfig);
                return type.FullName + "," + type.Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
    }
}
